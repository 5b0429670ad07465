namespace GalnoVo.Common.Model
{
    /// <summary>
    /// This has the same shape as ResponseFollowingUsers but without the department fields.
    /// </summary>
    public class ResponseSearchUser
    {
        public long UserId { get; set; }

        public string ProfileImage { get; set; }

        public string UserName { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string EmailId { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string Country { get; set; }

        public string SocialId { get; set; }

        public string zipCode { get; set; }

        public bool IsProfessional { get; set; }

        public bool IsFriend { get; set; }
        /// <summary>
        /// RequestStatus is an int status code rather than a bool.
        /// </summary>
        public int RequestStatus { get; set; }
    }
}
