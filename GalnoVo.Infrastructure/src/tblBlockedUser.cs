/*
 * Entity pairing a blocking user id with a blocked user id; with no navigation properties, queries
 * join to users by these ids.
 */
namespace GalnoVo.Infrastructure
{
    using System;
    
    public partial class tblBlockedUser
    {
        public long BlockUserId { get; set; }
        public Nullable<long> UserId { get; set; }
        public Nullable<long> BlockedUserId { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
    }
}
