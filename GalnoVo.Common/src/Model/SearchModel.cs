/*
 * Shapes for searching users. RequestSearchUser carries the searching user, the search text, an
 * interest filter and paging values. ResponseSearchUser holds one matching user with location,
 * friendship and department details.
 */
using System;
using System.Collections.Generic;

namespace GalnoVo.Common.Model
{
    /// <summary>
    /// Internal and empty; it holds no data.
    /// </summary>
    class SearchModel
    {
        public SearchModel()
        {
        }
    }
    public class ResponseSearchUser
    {
        public ResponseSearchUser()
        {
            UserId = 0;
            // The chained assignment gives all nine of these string properties an empty value.
            // Departments and SocialId are not in the chain and stay null, and DepartmentId starts
            // at 0.
            ProfileImage = EmailId = UserName = FirstName = LastName = zipCode = City = State = Country = string.Empty;
            RequestStatus = 0;
            IsFriend = IsProfessional = false;
            DepartmentList = new List<DepartmentList>();
        }
        public Int64 UserId { get; set; }
        public string EmailId { get; set; }
        public string ProfileImage { get; set; }
        public string UserName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public bool IsProfessional { get; set; }
        public bool IsFriend { get; set; }
        public string zipCode { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public int RequestStatus { get; set; }
        public int DepartmentId { get; set; }
        public List<DepartmentList> DepartmentList { get; set; }
        public string Departments { get; set; }
        public string SocialId { get; set; }
    }
    public class RequestSearchUser
    {
        public Int64 UserId { get; set; }
        public string searchtext { get; set; }
        public string userintrest { get; set; }
        public Int64 PageNo { get; set; }
        public Int64 RowspPage { get; set; }
    }
}
