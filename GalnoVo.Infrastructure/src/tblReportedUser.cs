/*
 * Entity for a report one user files on another, holding a message and the two user ids.
 */
namespace GalnoVo.Infrastructure
{
    using System;
    
    public partial class tblReportedUser
    {
        public long ReportedUserId { get; set; }
        public string ReportMessage { get; set; }
        public Nullable<long> ReportedByUserId { get; set; }
        public Nullable<long> ReportedToUserId { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
    
        /// <summary>
        /// Two separate references to tblUser, one for each id, so both users can be loaded from a
        /// single report row.
        /// </summary>
        public virtual tblUser tblUser { get; set; }
        public virtual tblUser tblUser1 { get; set; }
    }
}
