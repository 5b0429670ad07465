/*
 * Maps a row pairing a nullable UserId with a nullable InterestId. The virtual tblMasterInterest
 * property reaches the related interest master row, and the flag and dates may be null.
 */
namespace GalnoVo.Infrastructure
{
    using System;
    
    public partial class tblUserInterest
    {
        public long UserInterestId { get; set; }
        public Nullable<long> UserId { get; set; }
        public Nullable<long> InterestId { get; set; }
        public Nullable<bool> IsDeleted { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
    
        public virtual tblMasterInterest tblMasterInterest { get; set; }
    }
}
