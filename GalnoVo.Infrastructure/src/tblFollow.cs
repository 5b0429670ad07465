/*
 * Entity for a follow relation between UserId and FollowByUserId, with flags for follow state,
 * notifications, friendship and soft deletion.
 */
namespace GalnoVo.Infrastructure
{
    using System;
    
    public partial class tblFollow
    {
        public long FollowId { get; set; }
        /// <summary>
        /// UserId is non-nullable, so every row must name a user, while FollowByUserId may be null.
        /// </summary>
        public long UserId { get; set; }
        public Nullable<bool> IsFollow { get; set; }
        public Nullable<long> FollowByUserId { get; set; }
        public Nullable<bool> IsDeleted { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<bool> IsNotificationsOn { get; set; }
        public Nullable<bool> IsFriend { get; set; }
    
        public virtual tblUser tblUser { get; set; }
    }
}
