/*
 * Entity for one notification to a user, whose content is stored as JSON text next to an integer
 * type, a sender id and read and delete flags.
 */
namespace GalnoVo.Infrastructure
{
    using System;
    
    public partial class tblNotification
    {
        public long pkId { get; set; }
        public Nullable<long> UserId { get; set; }
        public string UniqueId { get; set; }
        /// <summary>
        /// A raw int with no navigation property to tblNotificationType, so matching the two is
        /// done by value in queries.
        /// </summary>
        public Nullable<int> NotificationType { get; set; }
        public string NotificationJson { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<bool> IsDeleted { get; set; }
        public Nullable<bool> isRead { get; set; }
        public Nullable<long> senderId { get; set; }
    
        public virtual tblUser tblUser { get; set; }
    }
}
