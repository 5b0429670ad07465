using GalnoVo.Common.Model;

namespace GalnoVo.Common.Interface
{
    public interface ILoginRepository
    {
        /// <summary>
        /// Both credential checks return a string instead of a bool.
        /// </summary>
        string IsCredentialsExistNew(LoginViewModel model);

        string IsCredentialsExist(LoginViewModel model);

        /// <summary>
        /// lookupType 0 looks the value up as EmailId; any other value looks it up as SocialId.
        /// </summary>
        string isEmailExist(string email, int lookupType = 0);

        /// <summary>
        ///     user login
        /// </summary>
        /// <param name="userLogin"> login model</param>
        /// <returns>returns response</returns>
        LoginResponse LoginNew(LoginViewModel userLogin);

        /// <summary>
        /// Login and LoginNew share a signature; the two are separate paths.
        /// </summary>
        LoginResponse Login(LoginViewModel userLogin);

        LoginResponse FacebookLogin(SocLoginViewModel userLogin);

        ForgotPasswordModelResponse ForgotPassword(ForgotPasswordViewModel passwordModel);

        /// <summary>
        /// This stores the reset token against the email for the later IsTokenVerify calls.
        /// </summary>
        bool InsertPasswordResetToken(string resetToken, string email);

        /// <summary>
        /// Verify forgot password token
        /// </summary>
        bool IsTokenVerify(string emailId, string token);

        /// <summary>
        /// Verify forgot password token
        /// </summary>
        bool IsTokenVerify(string token);

        /// <summary>
        /// Update user password
        /// </summary>
        bool UpdateUserPassword(ForgotViewModel model);

        /// <summary>
        /// Get user email and username 
        /// </summary>
        UserNameandEmail GetUserEmailandName(string username);

        /// <summary>
        /// Change password
        /// </summary>
        bool ChangePassword(ResetPasswordViewModel model);
    }
}
