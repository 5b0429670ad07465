/*
 * Entity for one user's like on a post, with a like flag and timestamps.
 */
namespace GalnoVo.Infrastructure
{
    using System;
    
    public partial class tblPostLike
    {
        public long PostLikeId { get; set; }
        public long UserPostId { get; set; }
        public long likeBy { get; set; }
        public Nullable<bool> isLiked { get; set; }
        public Nullable<System.DateTime> createdDate { get; set; }
        public Nullable<System.DateTime> updatedDate { get; set; }
        /// <summary>
        /// isDelete is a non-nullable bool, so a new row starts as false unless set.
        /// </summary>
        public bool isDelete { get; set; }
    
        public virtual tblUserPost tblUserPost { get; set; }
    }
}
