/*
 * Entity for one user's membership in a chat group, with an admin flag and a creation time; it has
 * no navigation properties.
 */
namespace GalnoVo.Infrastructure
{
    using System;
    
    public partial class tblChatMember
    {
        public long memberId { get; set; }
        public Nullable<long> userId { get; set; }
        public Nullable<long> groupId { get; set; }
        public Nullable<bool> isAdmin { get; set; }
        public Nullable<long> isActive { get; set; }
        public Nullable<System.DateTime> createdOn { get; set; }
    }
}
