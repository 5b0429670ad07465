/*
 * Entity linking two chat users: userId and friendUserId hold the two ids, and both navigation
 * properties point at tblChatUser, matching that class's two friend collections.
 */
namespace GalnoVo.Infrastructure
{
    using System;
    
    public partial class tblChatFriend
    {
        public long friendId { get; set; }
        public Nullable<long> userId { get; set; }
        public Nullable<long> friendUserId { get; set; }
        public Nullable<bool> isFriend { get; set; }
        public Nullable<bool> isActive { get; set; }
        public Nullable<bool> isDeleted { get; set; }
        public Nullable<System.DateTime> createdDate { get; set; }
        public Nullable<System.DateTime> updatedDate { get; set; }
    
        /// <summary>
        /// Virtual navigation properties let EF create proxies that load the referenced user on
        /// first access when lazy loading is on.
        /// </summary>
        public virtual tblChatUser tblChatUser { get; set; }
        public virtual tblChatUser tblChatUser1 { get; set; }
    }
}
