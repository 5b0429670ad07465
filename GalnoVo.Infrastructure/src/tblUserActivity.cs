namespace GalnoVo.Infrastructure
{
    using System;
    
    public partial class tblUserActivity
    {
        /// <summary>
        /// Only the key is mapped. No code reads or writes other columns of this table.
        /// </summary>
        public long UserActivityId { get; set; }
    }
}
