namespace GalnoVo.Common.Model
{
    /// <summary>
    /// A token to check and which kind it is: 1 a temp token, 2 a session token, 3 either (the
    /// TokenType values).
    /// </summary>
    public class ServiceAuthenticationRequest
    {
        public string Token { get; set; }
        public int Type { get; set; }
    }

    /// <summary>
    /// The keys and device that a temp or session token belongs to.
    /// </summary>
    public class TempSessionResponse
    {
        public long TempTokenId { get; set; }
        public string Token { get; set; }
        public string PublicKey { get; set; }
        public string PrivateKey { get; set; }
        public string DeviceToken { get; set; }
    }
}
