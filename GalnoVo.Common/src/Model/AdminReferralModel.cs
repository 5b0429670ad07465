using System;

namespace GalnoVo.Common.Model
{
    /// <summary>
    /// Paged search of the referrals sent by one user.
    /// </summary>
    public class RefferedUserRequest
    {
        public long UserId { get; set; }
        public string searchText { get; set; }
        public int pageNumber { get; set; }
        public int pageSize { get; set; }
    }

    /// <summary>
    /// Paged search of the referrals, for one user type (a UserType value).
    /// </summary>
    public class AdminRefferedUserRequest
    {
        public int UserType { get; set; }
        public string searchText { get; set; }
        public int pageNumber { get; set; }
        public int pageSize { get; set; }
    }

    /// <summary>
    /// One invitation row from the referral procedures. TotalCount is repeated on each row.
    /// </summary>
    public class AdminReferralRequestModel
    {
        public long InviteId { get; set; }
        public string FullName { get; set; }
        public string EmailId { get; set; }
        public string IdentificationNo { get; set; }
        public bool IsProfessional { get; set; }
        public bool IsAccepted { get; set; }
        public string InvitedByName { get; set; }
        public DateTime CreatedDate { get; set; }
        public int TotalCount { get; set; }
    }
}
