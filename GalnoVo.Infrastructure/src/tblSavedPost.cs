/*
 * Entity for a post a user saved, keeping the poster's id, the post id and a PostMessage text,
 * with soft deletion.
 */
namespace GalnoVo.Infrastructure
{
    using System;
    
    public partial class tblSavedPost
    {
        public long SavedPostId { get; set; }
        public Nullable<long> UserId { get; set; }
        public Nullable<long> PostByUserId { get; set; }
        public Nullable<long> UserPostId { get; set; }
        public Nullable<bool> IsDeleted { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        /// <summary>
        /// PostMessage is stored on this row, so reading a saved post's text needs no join to the
        /// post table.
        /// </summary>
        public string PostMessage { get; set; }
        public Nullable<bool> IsSavedFromChat { get; set; }
    
        public virtual tblUser tblUser { get; set; }
    }
}
