/*
 * Entity for a user session: token value, key pair, device token and type, issue and expiry times,
 * a TempTokenId id and a soft-delete flag.
 */
namespace GalnoVo.Infrastructure
{
    using System;
    
    public partial class tblSessionToken
    {
        public long SessionTokenId { get; set; }
        public Nullable<long> UserId { get; set; }
        public Nullable<long> TempTokenId { get; set; }
        public string DeviceToken { get; set; }
        public Nullable<int> DeviceType { get; set; }
        public string TokenValue { get; set; }
        public string PublicKey { get; set; }
        public string PrivateKey { get; set; }
        public Nullable<System.DateTime> IssuedTime { get; set; }
        /// <summary>
        /// Both times are nullable, so code checking expiry must decide how to treat a missing
        /// ExpiryTime.
        /// </summary>
        public Nullable<System.DateTime> ExpiryTime { get; set; }
        public Nullable<bool> IsDeleted { get; set; }
    
        /// <summary>
        /// Two separate references to tblUser on one session row.
        /// </summary>
        public virtual tblUser tblUser { get; set; }
        public virtual tblUser tblUser1 { get; set; }
    }
}
