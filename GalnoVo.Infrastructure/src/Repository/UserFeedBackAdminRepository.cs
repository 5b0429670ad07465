/*
 * Handles user feedback on the admin side: a paged, searchable list from a stored procedure,
 * lookup of one item, replying and deleting. Each method opens its own context, logs any error and
 * rethrows it, so failures reach the caller instead of producing a default result. Replying
 * updates the stored row, then emails the user the HTML-encoded reply.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Web;
using GalnoVo.Common.Interface;
using GalnoVo.Common.Model;
using System.Data.SqlClient;
using GalnoVo.Common.Utilities;

namespace GalnoVo.Infrastructure.Repository
{
    public class UserFeedBackAdminRepository : IUserFeedBackAdminRepository
    {
        /// <summary>
        /// The stored procedure usp_GetUserFeedbackList does the paging and searching. A null
        /// searchText is passed as DBNull.Value so the procedure receives SQL NULL.
        /// </summary>
        public List<FeedbackResponse> GetFeedBackList(FeedbackIndexRequest request)
        {
            try
            {
                using (var context = new GalnoVoContext())
                {
                    return context.Database.SqlQuery<FeedbackResponse>("EXEC [usp_GetUserFeedbackList]  @SearchText,@PageNo,@PageSize",

                     new SqlParameter("@SearchText", (object)request.searchText ?? DBNull.Value),
                     new SqlParameter("@PageNo", request.pageNumber),
                     new SqlParameter("@PageSize", request.pageSize)).ToList();
                }
            }
            catch (Exception ex)
            {
                ExtensionMethods.ErrorLog(ex.Message, "UserFeedbackRepository.cs", "ReportedMessageList", request);
                throw ex;
            }
        }

        /// <summary>
        /// Returns an empty response when the id matches nothing. A row whose IsReplied is null
        /// throws on .Value, and the catch rethrows that to the caller.
        /// </summary>
        public UserFeedbackReplyRequest GetUserFeedBackById(FeedDetailRequest request)
        {
            var response = new UserFeedbackReplyRequest();
            try
            {
                using (var context = new GalnoVoContext())
                {
                    var data = context.tblUserFeedbacks.Where(x => x.UserFeedbackId == request.FeedId).FirstOrDefault();
                    if (data != null)
                    {
                        response.IsReplied = data.IsReplied.Value;
                        response.UserFeedbackId = data.UserFeedbackId;
                        response.UserId = data.UserId;
                        response.FeebackMessage = data.FeebackMessage;
                        response.FeedBackImage = data.FeedBackImage;
                        response.FeedbackReply = data.RepliedMessage;
                    }
                    return response;
                }
            }
            catch (Exception ex)
            {
                ExtensionMethods.ErrorLog(ex.Message, "UserFeedbackRepository.cs", "ReportedMessageList", request);
                throw ex;
            }
        }

        /// <summary>
        /// Returns false when the feedback id is unknown. The reply is committed before the email
        /// is built and sent, so a mail failure raises an exception even though the reply is
        /// already saved.
        /// </summary>
        public Boolean FeedbackReplyByAdmin(UserFeedbackReplyRequest request)
        {
            Boolean flag = false;
            try
            {
                using (var context = new GalnoVoContext())
                {
                    var feed = context.tblUserFeedbacks.Where(x => x.UserFeedbackId == request.UserFeedbackId).FirstOrDefault();
                    if (feed != null)
                    {
                        feed.IsReplied = true;
                        feed.RepliedMessage = request.FeedbackReply;
                        feed.RepliedByUserId = request.UserId;
                        context.SaveChanges();
                        flag = true;
                        var user = context.tblUsers.Where(x => x.UserId == feed.UserId).FirstOrDefault();
                        if (user != null)
                        {
                            // The template's #name and #Reply placeholders are replaced with
                            // HTML-encoded values, so characters such as < in the name or reply
                            // show as text in the mail.
                            string mailBody = new SignUpRepository().ReadEmailformats(MailerTypes.Feedback);
                            CommonMethods common = new CommonMethods();
                            mailBody = mailBody.Replace("#name", HttpUtility.HtmlEncode(user.UserName)).Replace("#Reply", HttpUtility.HtmlEncode(request.FeedbackReply));
                            common.SendMails(user.EmailId, "Admin Reply", mailBody);
                        }
                    }
                    return flag;
                }
            }
            catch (Exception ex)
            {
                ExtensionMethods.ErrorLog(ex.Message, "UserFeedbackRepository.cs", "DeleteFeedback", request);
                throw ex;
            }
        }

        /// <summary>
        /// Removes the feedback row itself rather than flagging it; false means no row had that id.
        /// </summary>
        public Boolean DeleteFeedback(FeedDetailRequest request)
        {
            Boolean flag = false;
            try
            {
                using (var context = new GalnoVoContext())
                {
                    var data = context.tblUserFeedbacks.Where(x => x.UserFeedbackId == request.FeedId).FirstOrDefault();
                    if (data != null)
                    {
                        context.tblUserFeedbacks.Remove(data);
                        context.SaveChanges();
                        flag = true;
                    }
                    return flag;
                }
            }
            catch (Exception ex)
            {
                ExtensionMethods.ErrorLog(ex.Message, "UserFeedbackRepository.cs", "DeleteFeedback", request);
                throw ex;
            }
        }
    }
}
