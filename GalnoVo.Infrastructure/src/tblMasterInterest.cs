/*
 * Lookup entity for an interest and its type text, linked to user interest rows.
 */
namespace GalnoVo.Infrastructure
{
    using System.Collections.Generic;
    
    public partial class tblMasterInterest
    {
        /// <summary>
        /// The collection starts empty so a new interest can collect rows before saving.
        /// </summary>
        public tblMasterInterest()
        {
            this.tblUserInterests = new HashSet<tblUserInterest>();
        }
    
        public long InterestId { get; set; }
        public string Interest { get; set; }
        public string InterestType { get; set; }
    
        public virtual ICollection<tblUserInterest> tblUserInterests { get; set; }
    }
}
