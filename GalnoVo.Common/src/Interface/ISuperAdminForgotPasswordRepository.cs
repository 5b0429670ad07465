/*
 * Declares the super admin reset flow: sending the reset mail for a SuperAdminEmailModel, setting
 * a new password from a SuperAdminResetPasswordRequest, and DecryptEmailAndValidate on a cipher
 * text.
 */
using GalnoVo.Common.Model;

namespace GalnoVo.Common.Interface
{
    public interface ISuperAdminForgotPasswordRepository
    {
        int SendResetPasswordMail(SuperAdminEmailModel model);

        int CreateNewPassword(SuperAdminResetPasswordRequest model);

        string DecryptEmailAndValidate(string cipherText);

    }
}
