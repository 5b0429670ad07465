/*
 * Serves the admin views of reported content. It reads paged lists of reported posts and reported
 * users through stored procedures, loads one post's details with a LINQ query, lists the reports
 * filed against a post or a user, and hides a post. Each method opens its own GalnoVoContext in a
 * using block and disposes it before returning, so calls share no state and can run in any order.
 * The paged methods pass the page number and page size straight to the procedures. Any exception
 * is rethrown to the caller.
 */
using GalnoVo.Common;
using GalnoVo.Common.Interface;
using GalnoVo.Common.Interface.Admin;
using GalnoVo.Common.Model.Admin;
using GalnoVo.Common.Model.FUser;
using GalnoVo.Common.Utilities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;

namespace GalnoVo.Infrastructure.Repository.Admin
{
    public class ReportRepository : IReportRepository
    {
        //Get Reported Post List
        public ReportedPostResponse ReportedPostList(ReportedPostRequest request)
        {
            ReportedPostResponse response = new ReportedPostResponse();
            List<ReportedPostList> Result = new List<ReportedPostList>();
            try
            {
                using (var dbcontext = new GalnoVoContext())
                {
                    // SqlQuery maps the procedure's columns onto ReportedPostList by name. ToList
                    // runs the query while the context is still open. TotalCount is read only from
                    // the first row, so that row's value stands for the total across all pages.
                    Result = dbcontext.Database.SqlQuery<ReportedPostList>("EXEC usp_GetReportedPosts @PageNo,@PageSize",
                           new SqlParameter("@PageNo", request.PageNumber),
                           new SqlParameter("@PageSize", request.PageSize)).ToList();

                    if (Result != null && Result.Count > 0)
                    {
                        response = new ReportedPostResponse()
                        {
                            TotalCount = Result.FirstOrDefault().TotalCount,
                            ReportedPostList = Result
                        };
                    }
                    else
                    {
                        // On an empty page TotalCount keeps its default, and the list is set
                        // explicitly so callers get an empty list rather than relying on the
                        // response's own default.
                        response.ReportedPostList = new List<ReportedPostList>();
                    }
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }
            return response;
        }

        //Get Reported User List
        public ReportedUserResponse ReportedUserList(ReportedUserRequest request)
        {
            ReportedUserResponse response = new ReportedUserResponse();
            List<ReportedUserList> Result = new List<ReportedUserList>();
            try
            {
                using (var dbcontext = new GalnoVoContext())
                {
                    // Same pattern as the post list, with SearchText passed ahead of the paging
                    // values. The first row's TotalCount again serves as the total for every page.
                    Result = dbcontext.Database.SqlQuery<ReportedUserList>("EXEC usp_GetReportedUserList @SearchText,@PageNo,@PageSize",
                          new SqlParameter("@SearchText", request.SearchText),
                           new SqlParameter("@PageNo", request.PageNumber),
                           new SqlParameter("@PageSize", request.PageSize)).ToList();

                    if (Result != null && Result.Count > 0)
                    {
                        response = new ReportedUserResponse()
                        {
                            TotalCount = Result.FirstOrDefault().TotalCount,
                            ReportedUserList = Result
                        };
                    }
                    else
                    {
                        response.ReportedUserList = new List<ReportedUserList>();
                    }
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }
            return response;
        }

        //Get Post Details
        public ReportedPostDetailResponse ReportedPostDetails(ReportedPostDetailRequest request)
        {
            ReportedPostDetailResponse response = new ReportedPostDetailResponse();
            try
            {
                // Both placeholders resolve to the same No_Image path under the SiteUrl setting. A
                // video post and a post with no attachment therefore show the same image.
                string defaultImage = System.Configuration.ConfigurationManager.AppSettings["SiteUrl"] + "/images/No_Image.jpg";
                string videoImage = System.Configuration.ConfigurationManager.AppSettings["SiteUrl"] + "/images/No_Image.jpg";
                using (var dbContext = new GalnoVoContext())
                {
                    // The attachment source uses DefaultIfEmpty, which makes it a left join, so a
                    // post without attachments still yields a row with attach null. A post with
                    // several non-deleted attachments yields one row per attachment, and
                    // FirstOrDefault keeps one of them. The result is null if the post is deleted,
                    // inactive or hidden, or if its owner is deleted, inactive or blocked.
                    response = (from up in dbContext.tblUserPosts
                                join usr in dbContext.tblUsers on up.UserId equals usr.UserId
                                from attach in dbContext.tblUserPostAttachments.Where(x => x.isDeleted == false && x.UserPostId == up.UserPostId).DefaultIfEmpty()
                                where up.IsDeleted == false && up.IsActive == true && up.isHide == false && up.UserPostId == request.PostId
                                && usr.IsDeleted == false && usr.IsActive == true && usr.IsBlock == false
                                select new ReportedPostDetailResponse
                                {
                                    // ImageUrl is chosen in three cases. With an attachment on a
                                    // Video post it is videoImage. With an attachment on any other
                                    // file type it is the attachment URL. With no attachment it is
                                    // defaultImage, and FileUrl is then an empty string.
                                    Username = usr.UserName,
                                    Description = up.PostMessage,
                                    Title = up.PostTitle,
                                    PostDate = (DateTime)up.CreatedDate,
                                    ReportedCount = (int)up.ReportedCount,
                                    Likes = (int)up.LikeCount,
                                    Comments = (int)up.CommentCount,
                                    UserPostId = up.UserPostId,
                                    UserId = (int)usr.UserId,
                                    FileType = (int)up.FileType,
                                    FileUrl = attach != null ? attach.AttachmentUrl : "",
                                    ImageUrl = attach != null
                                    ? (up.FileType == (int)FileType.Video)
                                        ? videoImage : attach.AttachmentUrl
                                    : defaultImage,
                                }).FirstOrDefault();

                    // Categories are looked up only when a post was found; a null response is
                    // returned unchanged.
                    if (response != null)
                    {
                        // The query is deferred and runs when string.Join enumerates it, which
                        // happens inside the context scope. Two matches named A and B give "A,B";
                        // no match gives an empty string.
                        var categories = dbContext.tblPostCategories.Where(x => x.IsDeleted == false && x.UserPostId == response.UserPostId)
                           .Join(dbContext.tblCategoryMasters, postcat => postcat.PostCategoryId, cat => cat.CategoryId, (postcat, cat) => cat.CategoryName);
                        response.Category = string.Join(",", categories);
                    }

                    return response;

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //Get Users Who Reported Post
        public List<ReportedByUserModel> PostReportedByUsersList(ReportedByUserRequest request)
        {
            try
            {
                using (var dbcontext = new GalnoVoContext())
                {
                    // ToList materializes the rows before the using block disposes the context.
                    // Returning the deferred query instead would fail when enumerated later. Here
                    // request.Id is sent as the post id.
                    return dbcontext.Database.SqlQuery<ReportedByUserModel>("EXEC usp_GetPostReportedUsers @PostId,@PageNo,@PageSize",
                          new SqlParameter("@PostId", request.Id),
                          new SqlParameter("@PageNo", request.PageNumber),
                          new SqlParameter("@PageSize", request.PageSize)).ToList();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //Hide UserPost
        public bool HidePost(ReportedPostDetailRequest request)
        {
            bool Result = false;
            try
            {
                using (var dbContext = new GalnoVoContext())
                {

                    // The lookup filters only on the id, so a post that is already deleted or
                    // hidden is still updated.
                    var post = dbContext.tblUserPosts.Where(x => x.UserPostId == request.PostId).FirstOrDefault();
                    if (post != null)
                    {
                        // Setting isHide removes the post from ReportedPostDetails, which requires
                        // isHide to be false. IsAdminAction flags the change as made by an admin,
                        // and UpdatedDate is stored in UTC.
                        post.isHide = true;
                        post.IsAdminAction = true;
                        post.UpdatedDate = DateTime.UtcNow;
                        dbContext.SaveChanges();

                        Result = true;
                    }
                }
                // The result stays false when no post has the requested id, and nothing is saved
                // in that case.
                return Result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //Get User ReportedMessage
        public List<ReportedByUserModel> UserReportedByUsersList(ReportedByUserRequest request)
        {
            try
            {
                using (var dbcontext = new GalnoVoContext())
                {
                    // Mirrors PostReportedByUsersList, but request.Id is sent as @UserId to list
                    // the reports against a user. ToList again runs before the context is
                    // disposed.
                    return dbcontext.Database.SqlQuery<ReportedByUserModel>("EXEC usp_GetReportedUserMessage @UserId,@PageNo,@PageSize",
                          new SqlParameter("@UserId", request.Id),
                          new SqlParameter("@PageNo", request.PageNumber),
                          new SqlParameter("@PageSize", request.PageSize)).ToList();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
