/*
 * Declares admin user management. Block, unblock, delete and the detail lookup are keyed by a
 * CommonUserDetailRequest. The exportable and unblocked lists are filtered by a UserListRequest,
 * while the blocked and deactivated lists take no filter at all.
 */
using GalnoVo.Common.Interface;
using GalnoVo.Common.Model;
using System.Collections.Generic;

namespace GalnoVo.Common.Interface
{
    public interface IAdminUserRepository
    {
        bool BlockUser(CommonUserDetailRequest request);
        bool DeleteUser(CommonUserDetailRequest request);
        List<AdminUserModel> DeactivatedUserList();
        List<AdminUserModel> GetBlockedUserList();
        List<AdminUserModel> GetExportableUserList(UserListRequest request);
        List<AdminUserModel> GetUnBlockedUserList(UserListRequest request);
        AdminUserModel GetUserDetails(CommonUserDetailRequest request);
        bool UnBlockUser(CommonUserDetailRequest request);


    }
}
