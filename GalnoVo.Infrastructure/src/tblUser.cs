namespace GalnoVo.Infrastructure
{
    using System;
    using System.Collections.Generic;
    
    public partial class tblUser
    {
        /// <summary>
        /// Every collection starts empty, so related rows can be added without a null check.
        /// </summary>
        public tblUser()
        {
            this.tblFacebookFriends = new HashSet<tblFacebookFriend>();
            this.tblFollows = new HashSet<tblFollow>();
            this.tblNotifications = new HashSet<tblNotification>();
            this.tblPostTaggedUsers = new HashSet<tblPostTaggedUser>();
            this.tblReportOnPosts = new HashSet<tblReportOnPost>();
            this.tblReportedUsers = new HashSet<tblReportedUser>();
            this.tblReportedUsers1 = new HashSet<tblReportedUser>();
            this.tblSavedPosts = new HashSet<tblSavedPost>();
            this.tblSessionTokens = new HashSet<tblSessionToken>();
            this.tblSessionTokens1 = new HashSet<tblSessionToken>();
            this.tblSettings = new HashSet<tblSetting>();
        }
    
        public long UserId { get; set; }
        public string EmailId { get; set; }
        /// <summary>
        /// Password is no longer written: hashedPassword and hashedSalt hold the PBKDF2 hash of
        /// the password and its salt, both as Base64 text, and logins compare the hash.
        /// </summary>
        public string Password { get; set; }
        public string hashedPassword { get; set; }
        public string hashedSalt { get; set; }
        public Nullable<int> DeviceType { get; set; }
        public string DeviceToken { get; set; }
        public string IdentificationNo { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string UserName { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string ZipCode { get; set; }
        public string PhoneNumber { get; set; }
        /// <summary>
        /// latitude and longitude are held as text, "0.0" when the address could not be located.
        /// </summary>
        public string latitude { get; set; }
        public string longitude { get; set; }
        public string ProfileImage { get; set; }
        public string ThumbImage { get; set; }
        public Nullable<int> UserType { get; set; }
        public Nullable<int> LoginType { get; set; }
        public string SocialId { get; set; }
        public string SocialEmailId { get; set; }
        public Nullable<int> HelthRate { get; set; }
        public string Speciality { get; set; }
        public string OtherSpeciality { get; set; }
        public string ProfRecommendations { get; set; }
        public string OtherInterests { get; set; }
        public string Philosophy { get; set; }
        public string Bio { get; set; }
        public string Education { get; set; }
        public string Website { get; set; }
        public string Announce { get; set; }
        public string ResetToken { get; set; }
        public Nullable<bool> IsLinkExpired { get; set; }
        public Nullable<bool> isAdminAction { get; set; }
        public Nullable<bool> IsFacebookFriend { get; set; }
        public Nullable<int> RegistrationStep { get; set; }
        public Nullable<int> ProfileState { get; set; }
        public Nullable<int> BadgeCount { get; set; }
        /// <summary>
        /// IsInvisible and DateOfInvisible are set together when a user hides the profile.
        /// </summary>
        public Nullable<bool> IsInvisible { get; set; }
        public Nullable<System.DateTime> DateOfInvisible { get; set; }
        public Nullable<bool> IsActive { get; set; }
        public Nullable<bool> IsBlock { get; set; }
        public Nullable<bool> IsDeleted { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
    
        public virtual ICollection<tblFacebookFriend> tblFacebookFriends { get; set; }
        public virtual ICollection<tblFollow> tblFollows { get; set; }
        public virtual ICollection<tblNotification> tblNotifications { get; set; }
        public virtual ICollection<tblPostTaggedUser> tblPostTaggedUsers { get; set; }
        public virtual ICollection<tblReportOnPost> tblReportOnPosts { get; set; }
        /// <summary>
        /// tblReportedUsers holds the reports this user made (ReportedByUserId) and
        /// tblReportedUsers1 the reports made against this user (ReportedToUserId).
        /// </summary>
        public virtual ICollection<tblReportedUser> tblReportedUsers { get; set; }
        public virtual ICollection<tblReportedUser> tblReportedUsers1 { get; set; }
        public virtual ICollection<tblSavedPost> tblSavedPosts { get; set; }
        /// <summary>
        /// Both session token collections follow the single tblSessionToken.UserId column.
        /// </summary>
        public virtual ICollection<tblSessionToken> tblSessionTokens { get; set; }
        public virtual ICollection<tblSessionToken> tblSessionTokens1 { get; set; }
        public virtual ICollection<tblSetting> tblSettings { get; set; }
    }
}
