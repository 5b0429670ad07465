namespace GalnoVo.Common.Model
{
    /// <summary>
    /// The reset token from the password mail and the new password.
    /// </summary>
    public class ResetPasswordViewModel
    {
        public string token { get; set; }
        public string password { get; set; }
    }
}
