/*
 * Entity for a comment on a user post, owning a collection of replies and a reference to its post.
 */
namespace GalnoVo.Infrastructure
{
    using System;
    using System.Collections.Generic;
    
    public partial class tblPostComment
    {
        /// <summary>
        /// The reply collection starts empty so a new comment can take replies with Add, and one
        /// SaveChanges inserts them together.
        /// </summary>
        public tblPostComment()
        {
            this.tblPostCommentReplies = new HashSet<tblPostCommentReply>();
        }
    
        public long CommentId { get; set; }
        /// <summary>
        /// UserPostId is non-nullable, so every comment must belong to a post.
        /// </summary>
        public long UserPostId { get; set; }
        public string CommentText { get; set; }
        public Nullable<long> CommentByUserId { get; set; }
        public Nullable<bool> IsActive { get; set; }
        public Nullable<bool> IsDeleted { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
    
        public virtual ICollection<tblPostCommentReply> tblPostCommentReplies { get; set; }
        public virtual tblUserPost tblUserPost { get; set; }
    }
}
