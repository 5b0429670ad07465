/*
 * Stores a new user feedback entry with the reply fields in an unreplied state: empty message,
 * replier 0 and IsReplied false. Both dates are set to the current UTC time. The insert runs
 * inside an explicit transaction that is rolled back and logged on failure. The outcome is
 * reported as a bool instead of an exception.
 */
using GalnoVo.Common.Interface;
using GalnoVo.Common.Model;
using GalnoVo.Common.Utilities;
using System;
using System.Web;

namespace GalnoVo.Infrastructure.Repository
{
    public class UserFeedbackRepository : IUserFeedback
    {
        public bool SaveFeedback(FeedbackRequest request)
        {
            bool flag = false;
            try
            {
                using (var context = new GalnoVoContext())
                {
                    // The flag becomes true only after Commit returns, so any failure in the
                    // insert or the commit leaves it false.
                    using (var transaction = context.Database.BeginTransaction())
                    {
                        try
                        {
                            var data = new tblUserFeedback();
                            data.FeebackMessage = request.FeebackMessage;
                            data.FeedBackImage = request.FeedBackImage;
                            data.UserId = request.UserId;
                            data.CreatedDate = DateTime.UtcNow;
                            data.UpdatedDate = DateTime.UtcNow;
                            data.RepliedMessage = string.Empty;
                            data.RepliedByUserId = 0;
                            data.IsReplied = false;
                            context.tblUserFeedbacks.Add(data);
                            context.SaveChanges();
                            transaction.Commit();
                            flag = true;
                        }
                        catch (Exception ex)
                        {
                            ExtensionMethods.ErrorLog(ex.Message, "UserFeedbackRepository.cs", "SaveFeedback", request);
                            transaction.Rollback();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExtensionMethods.ErrorLog(ex.Message, "UserFeedbackRepository.cs", "SaveFeedback", request);
            }
            return flag;
        }
    }
}
