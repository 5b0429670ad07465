using GalnoVo.Common.Model;

namespace GalnoVo.Common.Interface
{
    /// <summary>
    ///     Change Password interface
    /// </summary>
    public interface ISuperAdminChangePasswordRepository
    {
        /// <summary>
        ///     change password       
        /// </summary>
        /// <param name="model"> change password </param>
        bool SuperAdminChangePassword(SuperAdminChangePasswordRequest model);
    }
}
