/*
 * Changes a super-admin password. The row must match both superAdminId and the old password
 * exactly, and its password is then replaced by the new value. True is returned only after the
 * save succeeds; no match, a zero id or any exception gives false.
 */
using GalnoVo.Common.Interface;
using GalnoVo.Common.Model;
using System;
using System.Linq;

namespace GalnoVo.Infrastructure.Repository
{
    public class SuperAdminChangePasswordRepository : ISuperAdminChangePasswordRepository
    {
        public bool SuperAdminChangePassword(SuperAdminChangePasswordRequest model)
        {
            bool status = false;
            try
            {
                using (GalnoVoContext context = new GalnoVoContext())
                {
                    var _superAdminDetail = context.tblAdminUsers.Where(x => x.pkUserId == model.superAdminId && x.password == model.oldPassword).FirstOrDefault();
                    if (_superAdminDetail != null && _superAdminDetail.pkUserId > 0)
                    {
                        _superAdminDetail.password = model.newPassword;
                        context.SaveChanges();
                        status = true;
                    }
                }
            }
            catch (Exception ex)
            {

            }
            return status;
        }
    }
}
