/*
 * Records one user's report against another user as a new tblReportedUser row, written in its own
 * database transaction, and returns true only once the commit succeeds.
 */
using GalnoVo.Common.Utilities;
using GalnoVo.Common.Interface;
using System.Data.Entity;
using System;
using GalnoVo.Common.Model;

namespace GalnoVo.Infrastructure.Repository
{
    public class ReportUserRepository : IReportUser
    {
        public bool ReportToUser(ReportUserRequest request)
        {
            bool status = false;
            try
            {
                using (var context = new GalnoVoContext())
                {
                    using (DbContextTransaction dbTran = context.Database.BeginTransaction())
                    {
                        try
                        {
                            tblReportedUser objReportUser = new tblReportedUser();
                            objReportUser.ReportedToUserId = request.ReportedToUserId;
                            objReportUser.ReportedByUserId = request.ReportedByUserId;
                            objReportUser.ReportMessage = request.ReportMessage;
                            // Both timestamps are UTC but come from two separate clock reads, so
                            // they can differ slightly.
                            objReportUser.CreatedDate = DateTime.UtcNow;
                            objReportUser.UpdatedDate = DateTime.UtcNow;
                            context.tblReportedUsers.Add(objReportUser);
                            context.SaveChanges();
                            dbTran.Commit();
                            status = true;
                        }
                        catch (Exception ex)
                        {
                            // A failure in the insert or commit is logged and the transaction
                            // rolled back, leaving status false.
                            ex.Message.ErrorLog("ReportUserRepository.cs", "ReportToUser", request);
                            dbTran.Rollback();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // This outer handler covers failures outside the inner try, such as opening the
                // context, beginning the transaction or the rollback itself.
                ex.Message.ErrorLog("ReportUserRepository.cs", "ReportToUser", request);
            }
            return status;
        }
    }
}
