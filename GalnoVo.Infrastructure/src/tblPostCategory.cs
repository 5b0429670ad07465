/*
 * Join entity tying one user post to one category, with soft deletion and timestamps.
 */
namespace GalnoVo.Infrastructure
{
    using System;
    
    public partial class tblPostCategory
    {
        public long CategoryId { get; set; }
        public Nullable<long> UserPostId { get; set; }
        /// <summary>
        /// Despite its name, CategoryId here is a long; it is the int-typed PostCategoryId that
        /// matches tblCategoryMaster.CategoryId's type.
        /// </summary>
        public Nullable<int> PostCategoryId { get; set; }
        public Nullable<bool> IsDeleted { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
    
        public virtual tblCategoryMaster tblCategoryMaster { get; set; }
        public virtual tblUserPost tblUserPost { get; set; }
    }
}
