/*
 * Entity linking a Facebook id string to a user id, soft-deleted through IsDeleted, with a
 * navigation reference to tblUser.
 */
namespace GalnoVo.Infrastructure
{
    using System;
    
    public partial class tblFacebookFriend
    {
        public long pkId { get; set; }
        public string FacebookId { get; set; }
        public Nullable<long> UserId { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<bool> IsDeleted { get; set; }
    
        public virtual tblUser tblUser { get; set; }
    }
}
