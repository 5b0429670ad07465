/*
 * Declares the admin operations on referrals: a ready list of referred professionals filtered by a
 * request, a composable query of referral requests, and deletion by request id.
 */
using GalnoVo.Common.Model;
using System.Collections.Generic;
using System.Linq;

namespace GalnoVo.Common.Interface
{
    public interface IAdminReferralRepository
    {
        List<AdminReferralRequestModel> GetReferredProfessionalList(RefferedUserRequest request);
        IQueryable<AdminReferralRequestModel> GetReferralRequestList();
        bool DeleteRequest(int RequestId);
    }
}
