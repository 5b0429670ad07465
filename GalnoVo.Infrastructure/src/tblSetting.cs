/*
 * Entity for one user's privacy and messaging settings: short group ids for likes and tags,
 * comments and follower requests, plus boolean toggles for post protection, tagging, discovery by
 * mail or zip, and messaging.
 */
namespace GalnoVo.Infrastructure
{
    using System;
    
    public partial class tblSetting
    {
        public long SettingId { get; set; }
        public Nullable<long> UserId { get; set; }
        public string SettingType { get; set; }
        public Nullable<short> LikeTagGroupId { get; set; }
        public Nullable<short> CommentsGroupId { get; set; }
        public Nullable<short> FollowerRequestGroupId { get; set; }
        public Nullable<bool> ProtectMyPosts { get; set; }
        public Nullable<bool> AnyOnePhotoTagging { get; set; }
        public Nullable<bool> FollowMeTag { get; set; }
        public Nullable<bool> FindByMail { get; set; }
        public Nullable<bool> FindByZip { get; set; }
        /// <summary>
        /// AnyOneMessage, FollowMessage and NoOneMessage are independent nullable columns, so each
        /// is set separately; the short Messaging value sits alongside them.
        /// </summary>
        public Nullable<bool> AnyOneMessage { get; set; }
        public Nullable<bool> FollowMessage { get; set; }
        public Nullable<bool> NoOneMessage { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        /// <summary>
        /// PhotoTagging and Messaging are shorts stored next to the boolean tagging and messaging
        /// flags.
        /// </summary>
        public Nullable<short> PhotoTagging { get; set; }
        public Nullable<short> Messaging { get; set; }
    
        public virtual tblUser tblUser { get; set; }
    }
}
