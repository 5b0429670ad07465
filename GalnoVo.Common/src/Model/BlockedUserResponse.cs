using System.Collections.Generic;

namespace GalnoVo.Common.Model
{
    /// <summary>
    /// One row of a user's blocked-user list. Departments is the XML text the procedure returns;
    /// DepartmentList is filled from it afterwards.
    /// </summary>
    public class BlockedUserResponse
    {
        public BlockedUserResponse()
        {
            UserId = 0;
            UserName = ProfileImage = Departments = string.Empty;
            IsProfessional = false;
            DepartmentList = new List<DepartmentList>();
        }
        public long UserId { get; set; }
        public string UserName { get; set; }
        public string ProfileImage { get; set; }
        public bool IsProfessional { get; set; }
        public string Departments { get; set; }
        public List<DepartmentList> DepartmentList { get; set; }
    }
}
