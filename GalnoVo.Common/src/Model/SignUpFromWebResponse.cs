namespace GalnoVo.Common.Model
{
    /// <summary>
    /// Result of a sign-up from the web page; status is 1 when the user was created and 0 when
    /// not.
    /// </summary>
    public class SignUpFromWebResponse
    {
        public int status { get; set; }
        public long UserId { get; set; }
        public int loginType { get; set; }
        public string TokenValue { get; set; }
        public string password { get; set; }
    }
}
