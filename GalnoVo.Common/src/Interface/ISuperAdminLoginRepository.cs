using GalnoVo.Common.Model;

namespace GalnoVo.Common.Interface
{
    /// <summary>
    ///     Login interface for login api's
    /// </summary>
    public interface ISuperAdminLoginRepository
    {

        /// <summary>
        ///     super admin login
        /// </summary>
        /// <param name="adminLogin"> super admin's login model</param>
        /// <returns>returns super admin login model with status</returns>
        SuperAdminLoginResponse SuperAdminLogin(SuperAdminRequest adminLogin);
    }
}
