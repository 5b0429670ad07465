/*
 * Checks super-admin credentials. On a match it fills the name, email and id and sets Status true;
 * otherwise the new response is returned with none of these set.
 */
using System;
using System.Linq;
using GalnoVo.Common.Interface;
using GalnoVo.Common.Model;

namespace GalnoVo.Infrastructure.Repository
{
    public class SuperAdminLoginRepository : ISuperAdminLoginRepository
    {
        public SuperAdminLoginResponse SuperAdminLogin(SuperAdminRequest adminLogin)
        {
            SuperAdminLoginResponse response = new SuperAdminLoginResponse();
            try
            {
                using (GalnoVoContext context = new GalnoVoContext())
                {
                    // The email is compared ignoring case, by lowering both sides, while the
                    // password must equal the stored value. A null adminLogin or email throws into
                    // the catch.
                    var _superAdminDetail = context.tblAdminUsers.Where(x => x.userEmail.ToLower() == adminLogin.email.ToLower() && x.password == adminLogin.password).FirstOrDefault();
                    if (_superAdminDetail != null && _superAdminDetail.pkUserId > 0)
                    {
                        response.SuperAdminFirstName = _superAdminDetail.firstName;
                        response.SupeAdminLastName = _superAdminDetail.lastName;
                        response.SuperAdminEmail = _superAdminDetail.userEmail;
                        response.SuperAdminId = (int)_superAdminDetail.pkUserId;
                        response.Status = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs only the email, never the password, and then rethrows, so callers get the
                // exception instead of a response.
                ExtensionMethods.ErrorLog(ex.Message, "SuperAdminLoginRepository.cs", "SuperAdminLogin", new { email = adminLogin != null ? adminLogin.email : null });
                throw ex;
            }
            return response;
        }
    }
}
