/*
 * Entity for a text report a user files on a post, with soft deletion, timestamps and references
 * to both the user and the post.
 */
namespace GalnoVo.Infrastructure
{
    using System;
    
    public partial class tblReportOnPost
    {
        public long ReportOnPostId { get; set; }
        public Nullable<long> UserId { get; set; }
        public Nullable<long> UserPostId { get; set; }
        public string ReportText { get; set; }
        public Nullable<bool> IsDeleted { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
    
        public virtual tblUser tblUser { get; set; }
        public virtual tblUserPost tblUserPost { get; set; }
    }
}
