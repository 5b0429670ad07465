/*
 * Maps one post row with its file details, visibility flags, stored counters and timestamps. Six
 * virtual collections reach the post's category, comment, like, tagged-user, view and report rows.
 */
namespace GalnoVo.Infrastructure
{
    using System;
    using System.Collections.Generic;
    
    public partial class tblUserPost
    {
        /// <summary>
        /// Every collection starts empty, so related rows can be added without a null check.
        /// </summary>
        public tblUserPost()
        {
            this.tblPostCategories = new HashSet<tblPostCategory>();
            this.tblPostComments = new HashSet<tblPostComment>();
            this.tblPostLikes = new HashSet<tblPostLike>();
            this.tblPostTaggedUsers = new HashSet<tblPostTaggedUser>();
            this.tblPostViews = new HashSet<tblPostView>();
            this.tblReportOnPosts = new HashSet<tblReportOnPost>();
        }
    
        public long UserPostId { get; set; }
        public Nullable<long> UserId { get; set; }
        public string PostTitle { get; set; }
        public string PostMessage { get; set; }
        /// <summary>
        /// FileUrl and FileType describe the first attachment. Every attachment also has its own
        /// tblUserPostAttachment row.
        /// </summary>
        public string FileUrl { get; set; }
        public Nullable<int> FileType { get; set; }
        /// <summary>
        /// Height and width are ints here but longs on tblUserPostAttachment, so copying an
        /// attachment's size onto the post needs an explicit cast, and a value above int.MaxValue
        /// does not fit.
        /// </summary>
        public Nullable<int> FileHeight { get; set; }
        public Nullable<int> FileWidth { get; set; }
        /// <summary>
        /// videoDuration is text, while tblUserPostAttachment.AttachmentDuration is a nullable
        /// long, so moving a duration between them means formatting or parsing it.
        /// </summary>
        public string videoDuration { get; set; }
        public string Url { get; set; }
        /// <summary>
        /// These flags are nullable, so each has three states: a test such as isHide == false does
        /// not match a row whose value is null.
        /// </summary>
        public Nullable<bool> IsPrivate { get; set; }
        public Nullable<bool> IsPublish { get; set; }
        public Nullable<bool> isDraft { get; set; }
        public Nullable<bool> isHide { get; set; }
        public Nullable<bool> IsAdminAction { get; set; }
        /// <summary>
        /// The four counts are stored columns. Nothing in this class derives them from the
        /// collections below or keeps them in step with those collections.
        /// </summary>
        public Nullable<int> ReportedCount { get; set; }
        public Nullable<int> LikeCount { get; set; }
        public Nullable<int> ViewCount { get; set; }
        public Nullable<int> CommentCount { get; set; }
        public Nullable<bool> IsActive { get; set; }
        public Nullable<bool> IsDeleted { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
    
        public virtual ICollection<tblPostCategory> tblPostCategories { get; set; }
        public virtual ICollection<tblPostComment> tblPostComments { get; set; }
        public virtual ICollection<tblPostLike> tblPostLikes { get; set; }
        public virtual ICollection<tblPostTaggedUser> tblPostTaggedUsers { get; set; }
        public virtual ICollection<tblPostView> tblPostViews { get; set; }
        public virtual ICollection<tblReportOnPost> tblReportOnPosts { get; set; }
    }
}
