/*
 * Gives the admin side access to referral invites. Two readers call usp_GetReferralRequest: one
 * passes the user, search text and paging values, and the other passes only a user id of 0.
 * DeleteRequest marks a tblInvites row as deleted instead of removing it. Each method uses its own
 * short-lived context, so calls share no state.
 */
using GalnoVo.Common.Interface;
using GalnoVo.Common.Model;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace GalnoVo.Infrastructure.Repository
{
    public class AdminReferralRepository : IAdminReferralRepository
    { 
        /// <summary>
        ///  To get the list of Referred User list
        /// </summary>
        /// <returns>list of Referred User list</returns>
        public List<AdminReferralRequestModel> GetReferredProfessionalList(RefferedUserRequest request)
        {
            try
            {
                using (GalnoVoContext dbContext = new GalnoVoContext())
                {
                    // A null searchText is sent as DBNull so the parameter is still supplied. Page
                    // number and size are passed through unchanged, and the rows come back as a
                    // materialized List.
                    var data = dbContext.Database.SqlQuery<AdminReferralRequestModel>("EXEC usp_GetReferralRequest @UserId,@SearchText,@PageNo,@PageSize", new SqlParameter("@UserId", request.UserId), new SqlParameter("@SearchText", (object)request.searchText ?? DBNull.Value), new SqlParameter("@PageNo", request.pageNumber), new SqlParameter("@PageSize", request.pageSize)).ToList();
                    return data;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public IQueryable<AdminReferralRequestModel> GetReferralRequestList()
        {
            try
            {
                using (GalnoVoContext dbContext = new GalnoVoContext())
                {
                    // Only @UserId is passed, fixed at 0, so this list is whatever the procedure
                    // returns for that single value.
                    int UserId = 0;
                    var data = dbContext.Database.SqlQuery<AdminReferralRequestModel>("EXEC usp_GetReferralRequest @UserId", new SqlParameter("@UserId", UserId)).ToList();
                    return data.AsQueryable();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public bool DeleteRequest(int RequestId)
        {
            bool returnValue = false;
            try
            {
                using (GalnoVoContext dbContext = new GalnoVoContext())
                {
                    // The invite is found by id with no IsDeleted filter, so deleting an already
                    // deleted invite refreshes UpdatedDate and still returns true. An unknown id
                    // returns false.
                    var data = dbContext.tblInvites.Where(x => x.InviteId == RequestId).FirstOrDefault();
                    if (data != null)
                    {
                        data.IsDeleted = true;
                        data.UpdatedDate = System.DateTime.UtcNow;
                        dbContext.SaveChanges();
                        returnValue = true;
                    }
                }
                return returnValue;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }


}
