/*
 * Entity for a reply under a post comment, with author id, text, active and soft-delete flags, and
 * timestamps.
 */
namespace GalnoVo.Infrastructure
{
    using System;
    
    public partial class tblPostCommentReply
    {
        public long CommentReplyId { get; set; }
        public Nullable<long> CommentId { get; set; }
        public Nullable<long> UserId { get; set; }
        public string ReplyText { get; set; }
        public Nullable<bool> IsActive { get; set; }
        public Nullable<bool> IsDeleted { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
    
        /// <summary>
        /// Reference to the parent tblPostComment; being virtual, it is fetched on first access
        /// when lazy loading is on.
        /// </summary>
        public virtual tblPostComment tblPostComment { get; set; }
    }
}
