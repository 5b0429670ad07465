/*
 * Join entity tagging a user on a post, with references to both the tblUser and the tblUserPost.
 */
namespace GalnoVo.Infrastructure
{
    using System;
    
    public partial class tblPostTaggedUser
    {
        public long pkId { get; set; }
        public Nullable<long> fkUserPostId { get; set; }
        public Nullable<long> fkUserId { get; set; }
        /// <summary>
        /// Both flags are nullable, so a row may carry neither state.
        /// </summary>
        public Nullable<bool> isActive { get; set; }
        public Nullable<bool> isDeleted { get; set; }
    
        public virtual tblUser tblUser { get; set; }
        public virtual tblUserPost tblUserPost { get; set; }
    }
}
