namespace GalnoVo.Common.Model
{
    /// <summary>
    /// The address an invitation mail is sent to.
    /// </summary>
    public class RequestMailSend
    {
        public string Email { get; set; }
    }
}
