/*
 * Admin invite contract: sending invites reports success as a bool, and the referral query returns
 * a list.
 */
using System.Collections.Generic;

namespace GalnoVo.Common.Interface.Admin
{
    using GalnoVo.Common.Model.Admin;
    using GalnoVo.Common.Model;

    public interface IInviteRepository
    {
        bool InviteUsers(InviteRequest model);

        List<AdminReferralRequestModel> AdminInvite(AdminRefferedUserRequest request);
    }
}
