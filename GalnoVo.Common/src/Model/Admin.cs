/*
 * Plain data shapes for admin work: requests that name one user, filter a report or page through
 * users, a row describing one user, and the outcome of a password change or an invitation. None
 * has behaviour beyond constructors that set defaults, so callers fill the properties and read
 * them back.
 */
using System;

namespace GalnoVo.Common.Model
{
    public class CommonUserDetailRequest
    {
        public long UserId { get; set; }
    }
    public class ExcelReportRequest
    {
        public int UserType { get; set; }
        public string DateStart { get; set; }
        public string DateEnd { get; set; }
        public string SearchText { get; set; }
    }
    /// <summary>
    /// One user row for admin listings. The constructor gives every property a starting value:
    /// strings empty, numbers zero and IsBlock false, so no string property begins as null.
    /// </summary>
    public class AdminUserModel
    {
        public AdminUserModel()
        {
            UserId = 0;
            UserName = string.Empty;
            UserType = string.Empty;
            Interests = string.Empty;
            FollowerCount = 0;
            PostCount = 0;
            FollowingCount = 0;
            IsProfessional = 0;
            EmailId = string.Empty;
            Zipcode = string.Empty;
            ReportedPostCount = 0;
            ProfileImage = string.Empty;
            IsBlock = false;
            InvitedById = 0;
            InvitedByEmail = string.Empty;
            ActionType = 0;
            // Defaults to the moment the object is built, in UTC. A row whose joining date is
            // never set therefore carries that time rather than DateTime.MinValue.
            JoiningDate = DateTime.UtcNow;
            JoiningDateDisplay = string.Empty;
            TotalCount = 0;
        }
        public long UserId { get; set; }
        public string UserName { get; set; }
        public string UserType { get; set; }
        public string Interests { get; set; }
        public int FollowerCount { get; set; }
        public int PostCount { get; set; }
        public int FollowingCount { get; set; }
        /// <summary>
        /// An int flag here, unlike the bool of the same name on ResponseSearchUser and
        /// ResponseTaggedUsers.
        /// </summary>
        public int IsProfessional { get; set; }
        public string EmailId { get; set; }
        public string Zipcode { get; set; }
        public int ReportedPostCount { get; set; }
        public string ProfileImage { get; set; }
        public bool IsBlock { get; set; }
        public long InvitedById { get; set; }
        public string InvitedByEmail { get; set; }
        public int ActionType { get; set; }
        public DateTime JoiningDate { get; set; }
        public string JoiningDateDisplay { get; set; }
        public int TotalCount { get; set; }
    }
    public class UserListRequest
    {
        /// <summary>
        /// Page number, page size and user type start at zero and the search text starts empty.
        /// DateFrom and DateTo are not set here, so they start at DateTime.MinValue.
        /// </summary>
        public UserListRequest()
        {
            pageNumber = 0;
            pageSize = 0;
            searchText = string.Empty;
            UserType = 0;
            Choice = 0;
        }
        public int pageNumber { get; set; }
        public int pageSize { get; set; }
        public string searchText { get; set; }
        public int UserType { get; set; }
        public int Choice { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
    }
    public class ChangePasswordModel
    {
        public long userId { get; set; }
        public string oldPassword { get; set; }
        public string newPassword { get; set; }
    }

    public class ChangePasswordResponse
    {
        public string Message { get; set; }
        public int Status { get; set; }
        public bool IsSuccess { get; set; }

    }
    /// <summary>
    /// Adds the invitee's address to the Message, Status and IsSuccess outcome inherited from
    /// ChangePasswordResponse.
    /// </summary>
    public class InvitationToIndividualResponse : ChangePasswordResponse
    {
        public string emailId { get; set; }
    }
    public class RequestLgout
    {
        public long UserId { get; set; }
    }
}
