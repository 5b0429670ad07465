namespace GalnoVo.Common.Utilities
{
    /// <summary>
    /// File names of the mail templates under ~/MailTemplate/, as passed to
    /// SignUpRepository.ReadEmailformats.
    /// </summary>
    public static class MailerTypes
    {
        public const string ForgetPassword = "ForgetPassword.html";

        public const string Invitation = "Invitation.html";

        public const string Professional_Invitation = "Professional_Invitation.html";

        public const string Feedback = "Feedback.html";
    }
}
