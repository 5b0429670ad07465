namespace GalnoVo.Infrastructure
{
    using System;
    
    public partial class tblUserCategory
    {
        public long UserCategoryId { get; set; }
        public Nullable<long> UserId { get; set; }
        /// <summary>
        /// CategoryId is a required int, matching the key of tblCategoryMaster.
        /// </summary>
        public int CategoryId { get; set; }
    
        public virtual tblCategoryMaster tblCategoryMaster { get; set; }
    }
}
