/*
 * Serves the admin moderation screens with reported posts, reported users, their messages and
 * dashboard counts. It reads mostly through stored procedures and partly through LINQ over the
 * GalnoVoContext tables. Each method opens and disposes its own context, so calls share no state
 * and can run in any order. List methods load their results with ToList before the context is
 * disposed and return them wrapped by AsQueryable, so any further filtering runs in memory.
 * HidePost is the one write here; once a post is hidden, GetPostReportedDetails no longer finds
 * it, because that query requires isHide to be false.
 */
using GalnoVo.Common.Interface;
using GalnoVo.Common.Model;
using GalnoVo.Common.Utilities;
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Linq;

namespace GalnoVo.Infrastructure.Repository
{
    public class AdminPostReportedRepository : IAdminPostReportedRepository
    {


        /// <summary>
        /// To get the list of Reported post
        /// </summary>
        /// <returns>list of Reported post</returns>
        public IQueryable<AdminPostReportedModel> GetPostReportedList()
        {
            try
            {
                using (GalnoVoContext dbContext = new GalnoVoContext())
                {
                    // The procedure's columns are mapped by name onto AdminPostReportedModel.
                    // ToList runs the query now, while the context is open, because the returned
                    // queryable is enumerated only after the using block has disposed the context.
                    var data = dbContext.Database.SqlQuery<AdminPostReportedModel>("EXEC [usp_GetReportedPosts]").ToList();
                    return data.AsQueryable();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// To get the details of Reported post
        /// </summary>
        /// <returns>the details of Reported post</returns>
        public PostReportedDetailModel GetPostReportedDetails(int PostId)
        {
            try
            {
                // The placeholder URL is built from the SiteUrl app setting; if that key is
                // missing, the concatenation gives just "/images/No_Image.jpg".
                string defaultImage = ConfigurationManager.AppSettings["SiteUrl"] + "/images/No_Image.jpg";
                string videoImage = ConfigurationManager.AppSettings["SiteUrl"] + "/images/No_Image.jpg";
                using (GalnoVoContext dbContext = new GalnoVoContext())
                {
                    // A row is found only for a post that is not deleted, active and not hidden,
                    // whose owner is not deleted, active and not blocked; otherwise the result is
                    // null. SelectMany over DefaultIfEmpty acts as a left join, so a post without
                    // attachments still yields one row with attach null, giving FileUrl "" and the
                    // default image. A video post with an attachment gets videoImage, and any
                    // other post gets the attachment URL. With several attachments there is one
                    // row per attachment, and FirstOrDefault keeps just one.
                    var data = (dbContext.tblUserPosts.Where(x => x.IsDeleted == false && x.IsActive == true && x.isHide == false && x.UserPostId == PostId)
                        .Join(dbContext.tblUsers.Where(x => x.IsDeleted == false && x.IsActive == true && x.IsBlock == false), up => up.UserId, usr => usr.UserId, (up, usr) => new { up, usr })
                        .SelectMany(t => dbContext.tblUserPostAttachments.Where(x => x.isDeleted == false && x.UserPostId == t.up.UserPostId)
                        .DefaultIfEmpty(), (t, attach) => new PostReportedDetailModel
                        {
                            Username = t.usr.UserName,
                            Description = t.up.PostMessage,
                            Title = t.up.PostTitle,
                            PostDate = t.up.CreatedDate.Value,
                            ReportedCount = t.up.ReportedCount.Value,
                            Likes = t.up.LikeCount.Value,
                            Comments = t.up.CommentCount.Value,
                            UserPostId = t.up.UserPostId,
                            UserId = (int)t.usr.UserId,
                            FileType = t.up.FileType.Value,
                            FileUrl = attach != null ? attach.AttachmentUrl : "",
                            ImageUrl = attach != null ? (t.up.FileType == (int)FileType.Video) ? videoImage : attach.AttachmentUrl : defaultImage,

                        })).FirstOrDefault();
                    if (data != null)
                    {
                        // Category names reached through non-deleted tblPostCategories rows are
                        // joined with commas, so two matches give "Sports,Music" and no matches
                        // give an empty string. The query runs when String.Join enumerates it,
                        // which is still inside the using block.
                        var categories = dbContext.tblPostCategories.Where(x => x.IsDeleted == false && x.UserPostId == data.UserPostId)
                            .Join(dbContext.tblCategoryMasters, postcat => postcat.PostCategoryId, cat => cat.CategoryId, (postcat, cat) => cat.CategoryName);
                        data.Category = String.Join(",", categories);
                    }
                    return data;

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// To hide Reported Post.
        /// </summary>
        /// <param name="PostId">UserPostId of Reported post</param>
        public bool HidePost(int PostId)
        {
            bool returnValue = false;
            try
            {
                using (GalnoVoContext dbContext = new GalnoVoContext())
                {
                    // The post is looked up by id alone, without the deleted or active checks used
                    // elsewhere. A missing id saves nothing and leaves the result false.
                    var data = dbContext.tblUserPosts.Where(x => x.UserPostId == PostId)
                        .FirstOrDefault();
                    if (data != null)
                    {
                        // Both flags and the UTC timestamp are written together by the single
                        // SaveChanges call below.
                        data.isHide = true;
                        data.IsAdminAction = true;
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
        /// <summary>
        /// To get the list of Reported post for same user different post.
        /// </summary>
        /// <returns>list of Reported posts</returns>
        public IQueryable<AdminPostReportedModel> GetUserPostReportedList(int UserId)
        {
            try
            {
                using (GalnoVoContext dbContext = new GalnoVoContext())
                {
                    // UserId is sent as a SqlParameter rather than formatted into the command
                    // text; results are materialized before the context closes.
                    var data = dbContext.Database.SqlQuery<AdminPostReportedModel>("EXEC [usp_GetUserReportedPosts] @userId", new SqlParameter("@userId", UserId)).ToList();
                    return data.AsQueryable();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// To get the counts of reported posts
        /// </summary>
        /// <returns>counts of reported posts</returns>
        public ResponseDasboard dashboardCounts()
        {
            // This empty instance is what callers get if the procedure call throws, because the
            // catch only logs and does not rethrow. If the procedure returns no row,
            // FirstOrDefault makes the result null instead.
            ResponseDasboard dashboardCount = new ResponseDasboard();
            try
            {
                using (GalnoVoContext dbContext = new GalnoVoContext())
                {
                    dashboardCount = dbContext.Database.SqlQuery<ResponseDasboard>("EXEC [usp_GetReportedPostCount]").FirstOrDefault();

                }
            }
            catch (Exception ex)
            {
                // Unlike most methods here, the error is logged with the file and method name and
                // then swallowed.
                ex.Message.ErrorLog("AdminPostReportedRepository.cs", "dashboardCounts");
            }
            return dashboardCount;
        }

        /// <summary>
        /// To get the list of Reported user
        /// </summary>
        /// <returns>list of Reported user</returns>
        public IQueryable<ReportedUserList> GetReportedUserList(ReportedUserSearch request)
        {
            try
            {
                using (GalnoVoContext dbContext = new GalnoVoContext())
                {
                    // A null searchText is sent as DBNull, so the procedure lists every reported user.
                    var data = dbContext.Database.SqlQuery<ReportedUserList>("EXEC [usp_GetReportedUserList] @searchText", new SqlParameter("@searchText", (object)request.searchText ?? DBNull.Value)).ToList();
                    return data.AsQueryable();
                }
            }
            catch (Exception ex)
            {
                // The request object is logged along with the message before the exception is
                // rethrown.
                ex.Message.ErrorLog("AdminPostReportedRepository.cs", "GetReportedUserList", request);
                throw ex;
            }
        }

        /// <summary>
        /// Get user details
        /// </summary>
        public AdminUserModel GetUserDetails(int UserId)
        {
            try
            {
                using (GalnoVoContext dbContext = new GalnoVoContext())
                {
                    // Only the first row the procedure returns is used, and a null result is
                    // returned unchanged.
                    var data = dbContext.Database.SqlQuery<AdminUserModel>("EXEC [usp_GetUserDetails] @userId", new SqlParameter("@userId", UserId)).FirstOrDefault();

                    if (data != null)
                    {
                        // A null or empty ProfileImage is replaced by the SiteUrl-based
                        // placeholder, so a found user always carries an image URL.
                        data.ProfileImage = string.IsNullOrEmpty(data.ProfileImage) ? ConfigurationManager.AppSettings["SiteUrl"] + "/images/No_Image.jpg" : data.ProfileImage;
                    }
                    return data;

                }
            }
            catch (Exception ex)
            {
                // The user id is logged with the message before the exception is rethrown.
                ex.Message.ErrorLog("AdminPostReportedRepository.cs", "GetUserDetailsWithReported", UserId);
                throw ex;
            }

        }
        /// <summary>
        /// To get the list of reported message
        /// </summary>
        /// <returns>list of reported messages</returns>
        public IQueryable<ReportedMessage> ReportedMessageList(int UserId)
        {
            try
            {
                using (GalnoVoContext dbContext = new GalnoVoContext())
                {
                    // Follows the same pattern as the other lists: the rows are materialized
                    // inside the context and then wrapped as a queryable.
                    var data = dbContext.Database.SqlQuery<ReportedMessage>("EXEC [usp_GetReportedUserMessage] @userid", new SqlParameter("@userid", UserId)).ToList();
                    return data.AsQueryable();
                }
            }
            catch (Exception ex)
            {
                ex.Message.ErrorLog("AdminPostReportedRepository.cs", "ReportedMessageList", UserId);
                throw ex;
            }
        }
    }
}
