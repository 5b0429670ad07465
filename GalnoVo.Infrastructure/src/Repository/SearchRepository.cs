/*
 * Runs user and post searches through the usp_GlobalSearch and usp_SearchUserPost stored
 * procedures, one page at a time using AppConstant.PageSize, and turns XML text columns in the
 * results into typed lists. searchuserList expands each user's Departments XML, while
 * SearchUserPost and GetSearchUserPost both call usp_SearchUserPost and map each row's categories
 * through the private CategoryList parser. The public methods log and rethrow any exception,
 * whereas CategoryList swallows parse failures and yields an empty list.
 */
using GalnoVo.Common.Interface;
using System;
using GalnoVo.Common.Utilities;
using System.Linq;
using System.Data.SqlClient;
using GalnoVo.Common.Model;
using System.Collections.Generic;
using System.Xml.Linq;

namespace  GalnoVo.Infrastructure.Repository
{
    public class SearchRepository : ISearchRepository
    {

        public List<ResponseSearchUser> searchuserList(RequestSearchUser request)
        {
            List<ResponseSearchUser> objSearchUserList = new List<ResponseSearchUser>();
            using (var context = new GalnoVoContext())
            {
                try
                {
                    var pageSize = AppConstant.PageSize;
                    // A page number of 0 is treated as page 1, and the change is written back into
                    // the caller's request.
                    if (request.PageNo == 0)
                    {
                        request.PageNo = 1;
                    }
                    // Values go in as SqlParameters rather than being concatenated into the EXEC
                    // text; returned columns are matched to ResponseSearchUser properties by name.
                    objSearchUserList = context.Database.SqlQuery<ResponseSearchUser>("EXEC usp_GlobalSearch @userId,@SearchText,@userintrest,@pageSize,@pageNo",
                       new SqlParameter("@userId", request.UserId),
                       new SqlParameter("@SearchText", request.searchtext), new SqlParameter("@userintrest", request.userintrest),
                       new SqlParameter("@pageSize", pageSize), new SqlParameter("@pageNo", request.PageNo)).ToList();
                    foreach (ResponseSearchUser objuser in objSearchUserList)
                    {
                        /////Deparmtent List
                        if (!string.IsNullOrEmpty(objuser.Departments))
                        {
                            // Expects a Departments root whose DepartmentId children each wrap an
                            // inner DepartmentId element, e.g.
                            // <Departments><DepartmentId><DepartmentId>4</DepartmentId></DepartmentId></Departments>
                            // yields one entry with DepartmentId 4. A missing inner element or
                            // non-numeric value throws, which fails the whole search rather than
                            // just this user.
                            var arDepartmenttype = (from x in XDocument.Parse(objuser.Departments).Element("Departments").Elements("DepartmentId") select new DepartmentList { DepartmentId = Convert.ToInt32(x.Element("DepartmentId").Value) }).ToList();
                            // An empty parse result leaves DepartmentList as it was.
                            if (arDepartmenttype != null && arDepartmenttype.Count > 0)
                            {
                                objuser.DepartmentList = arDepartmenttype;
                            }
                        }
                    }
                    return objSearchUserList;
                }
                catch (Exception ex)
                {
                    // Any failure, including malformed department XML, is logged with the request
                    // and rethrown to the caller.
                    ex.Message.ErrorLog("SearchRepository.cs", "searchuserList", request);
                    throw ex;
                }
            }
        }


        public List<ResponseDiscoverPost> SearchUserPost(RequestSearchDiscoverPostNew request)
        {
            List<ResponseDiscoverPost> objPostList = new List<ResponseDiscoverPost>();
            using (var context = new GalnoVoContext())
            {
                try
                {
                    var pageSize = AppConstant.PageSize;
                    if (request.pageNo == 0)
                    {
                        // Same page-number default as searchuserList, also written back into the
                        // request.
                        request.pageNo = 1;
                    }
                    string categoryIds = string.Empty;
                    if (request.CategoryList != null && request.CategoryList.Count > 0)
                    {
                        foreach (var cat in request.CategoryList)
                        {
                            // Only positive ids are kept and joined with commas, e.g. [3, 0, 7,
                            // -1] becomes "3,7"; a null or empty list, or one with no positive id,
                            // leaves the string empty.
                            if (cat > 0)
                            {
                                categoryIds += (!string.IsNullOrEmpty(categoryIds) ? "," : "") + cat;
                            }
                        }
                    }
                    // The Select runs in memory over the materialised rows, which is what lets it
                    // call the private CategoryList; each row's XML Categories column is parsed
                    // into Category and then replaced with an empty string in the result.
                    objPostList = context.Database.SqlQuery<ResponseDiscoverPost>(
                        "EXEC usp_SearchUserPost @UserId,@Searchtext,@ShowFbUser,@Category,@PageSize,@PageNo",
                         new SqlParameter("@UserId", request.userId), new SqlParameter("@Searchtext", request.Search),
                         new SqlParameter("@ShowFbUser", request.showFbUser), new SqlParameter("@Category", categoryIds),
                         new SqlParameter("@PageSize", pageSize), new SqlParameter("@PageNo", request.pageNo))
                        .Select(x => new ResponseDiscoverPost()
                        {
                            UserPostId = x.UserPostId,
                            UserId = x.UserId,
                            UserName = x.UserName,
                            PostTitle = x.PostTitle,
                            PostMessage = x.PostMessage,
                            LikeCount = x.LikeCount,
                            CommentCount = x.CommentCount,
                            ViewCount = x.ViewCount,
                            AttachmentUrl = x.AttachmentUrl,
                            AttachmentType = x.AttachmentType,
                            UserType = x.UserType,
                            Category = CategoryList(x.Categories),////catList
                            Categories = string.Empty,
                            videoDuration = x.videoDuration
                        }).ToList();
                    return objPostList;
                }
                catch (Exception ex)
                {
                    ex.Message.ErrorLog("UserPostCommentRepository.cs", "DiscoverPostUsersList", request);
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Variant of SearchUserPost that takes the category filter as a ready-made string, passed
        /// to the procedure unchanged, and does not copy videoDuration into its results.
        /// </summary>
        public List<ResponseDiscoverPost> GetSearchUserPost(long userId, string Search, bool showFbUser, string Categories, int pageNo)
        {
            List<ResponseDiscoverPost> objPostList = new List<ResponseDiscoverPost>();
            using (var context = new GalnoVoContext())
            {
                try
                {
                    var pageSize = AppConstant.PageSize;
                    if (pageNo == 0)
                    {
                        pageNo = 1;
                    }
                    // A null filter becomes an empty string, the same value SearchUserPost sends
                    // when no category is selected.
                    if (string.IsNullOrEmpty(Categories))
                    {
                        Categories = string.Empty;
                    }
                    objPostList = context.Database.SqlQuery<ResponseDiscoverPost>(
                        "EXEC usp_SearchUserPost @UserId,@Searchtext,@ShowFbUser,@Category,@PageSize,@PageNo",
                         new SqlParameter("@UserId", userId), new SqlParameter("@Searchtext", Search),
                         new SqlParameter("@ShowFbUser", showFbUser), new SqlParameter("@Category", Categories),
                         new SqlParameter("@PageSize", pageSize), new SqlParameter("@PageNo", pageNo))
                        .Select(x => new ResponseDiscoverPost()
                        {
                            UserPostId = x.UserPostId,
                            UserId = x.UserId,
                            UserName = x.UserName,
                            PostTitle = x.PostTitle,
                            PostMessage = x.PostMessage,
                            LikeCount = x.LikeCount,
                            CommentCount = x.CommentCount,
                            ViewCount = x.ViewCount,
                            AttachmentUrl = x.AttachmentUrl,
                            AttachmentType = x.AttachmentType,
                            UserType = x.UserType,
                            Category = CategoryList(x.Categories),////catList
                            Categories = string.Empty
                        }).ToList();
                    return objPostList;
                }
                catch (Exception ex)
                {
                    // With no request object to log, the context is a hand-built string of the
                    // arguments; showFbUser is not included.
                    ex.Message.ErrorLog("UserPostCommentRepository.cs", "DiscoverPostUsersList",
                        "UserId:" + userId + " Search:" + Search + " Categories:" + Categories + " pageNo:" + pageNo);
                    throw ex;
                }
            }
        }
        /// <summary>
        /// Parses one Categories XML column into category ids and never returns null.
        /// </summary>
        private List<ResponseCategory> CategoryList(string Categories)
        {
            List<ResponseCategory> objCategoryList = new List<ResponseCategory>();
            try
            {
                if (!string.IsNullOrEmpty(Categories))
                {
                    // Expects a Categories root with CategoryId children that each hold a
                    // PostCategoryId element, e.g.
                    // <Categories><CategoryId><PostCategoryId>5</PostCategoryId></CategoryId></Categories>
                    // yields one entry with CategoryId 5.
                    List<ResponseCategory> objCats = (from x in
                                                          XDocument.Parse(Categories)
                                                          .Element("Categories")
                                                          .Elements("CategoryId")
                                                      select new ResponseCategory
                                                      {
                                                          CategoryId = Convert.ToInt32(x.Element("PostCategoryId").Value)
                                                      }).ToList();
                    if (objCats != null && objCats.Count > 0)
                    {
                        objCategoryList = objCats;
                    }
                }
            }
            catch (Exception)
            {
                ///eat this exception
            }
            // Malformed XML, a missing PostCategoryId or a non-numeric value is swallowed by the
            // catch above, so the list comes back empty rather than partly filled.
            return objCategoryList;
        }
    }
}
