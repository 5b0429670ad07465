/*
 * Lookup entity for a category with name and integer type, linked to post and user category rows
 * through two navigation collections.
 */
namespace GalnoVo.Infrastructure
{
    using System.Collections.Generic;
    
    public partial class tblCategoryMaster
    {
        /// <summary>
        /// Both collections start empty so a new category can take linked rows with Add before
        /// saving, and code iterating them never meets null.
        /// </summary>
        public tblCategoryMaster()
        {
            this.tblPostCategories = new HashSet<tblPostCategory>();
            this.tblUserCategories = new HashSet<tblUserCategory>();
        }
    
        public int CategoryId { get; set; }
        public string CategoryName { get; set; }
        public int CategoryType { get; set; }
    
        public virtual ICollection<tblPostCategory> tblPostCategories { get; set; }
        public virtual ICollection<tblUserCategory> tblUserCategories { get; set; }
    }
}
