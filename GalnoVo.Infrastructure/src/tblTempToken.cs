/*
 * Entity with device, token value and key pair fields like tblSessionToken, but no user id or
 * expiry; it has soft deletion and a creation time.
 */
namespace GalnoVo.Infrastructure
{
    using System;
    
    public partial class tblTempToken
    {
        public long TempTokenId { get; set; }
        public string DeviceToken { get; set; }
        public Nullable<int> DeviceType { get; set; }
        public string TokenValue { get; set; }
        public string PublicKey { get; set; }
        public string PrivateKey { get; set; }
        public Nullable<bool> IsDeleted { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
    }
}
