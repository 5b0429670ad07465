/*
 * Exposes the post, feed, tagging, reporting, notification and blocking endpoints as POST actions
 * under the api route prefix, each carrying the CommonAuthorization filter. Every action follows
 * the same path: it hands the bound request model to the injected IUserPost repository and checks
 * one thing in the result. That check is a positive id, an isSuccess or IsSuccess flag, a positive
 * userId, or a non-empty list. It then builds a Response envelope through Response.Create from a
 * success flag, a message, a Utility result code and a result list. CommonUtility.Converter turns
 * the envelope into an IHttpActionResult, which is stored in a shared instance field and returned.
 * Failures and caught exceptions are reported inside the envelope; the HTTP status stays OK
 * everywhere except the empty-feed branch of GetAllUserFeed, which answers NotFound.
 */
using GalnoVo.Api.CommonUtility;
using GalnoVo.Api.Filters;
using GalnoVo.Api.Models;
using GalnoVo.Common.Model;
using GalnoVo.Common.Utilities;
using GalnoVo.Dependency.DI;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;

namespace GalnoVo.Api.Controllers
{
    /// <summary>
    /// Combined with each action's Route attribute, this prefix gives paths such as
    /// api/createuserpost or api/BlockUser.
    /// </summary>
    [RoutePrefix("api")]
    public class UserPostController : ApiController
    {

        /// <summary>
        /// Static log4net logger named after this controller's type, found by reflection on the
        /// running method; only GetAllUserFeed writes to it.
        /// </summary>
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Result slot shared by all actions: each action assigns it on every branch, catch blocks
        /// included, and returns it at the end. A new branch must assign it too, or the action
        /// would return whatever this instance last held, or null.
        /// </summary>
        private IHttpActionResult responseIHttpActionResult;
        /// <summary>
        /// Repository behind every action; it is set only by the constructor and never replaced.
        /// </summary>
        GalnoVo.Common.Interface.IUserPost _UserPostRepository;

        /// <summary>
        /// The repository comes in through constructor injection and is not checked here; a null
        /// repository would make each action throw inside its try block, and that would be reported
        /// as CODE_EXCEPTION.
        /// </summary>
        public UserPostController(GalnoVo.Common.Interface.IUserPost _userPostRepository)
        {
            this._UserPostRepository = _userPostRepository;
        }

        /// <summary>
        /// Creates a post or a draft. The request never reaches the repository when both the
        /// trimmed title and the trimmed message are empty. Otherwise the repository result counts
        /// as created only when it carries a positive UserPostId. The IsSave flag changes only the
        /// wording of the message: false gives the created text, true gives the draft text.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response<RequestCreateFeedModel>))]
        [Route("createuserpost")]
        [System.Web.Mvc.ValidateInput(false)]
        [CommonAuthorization()]
        public IHttpActionResult createUserPost(RequestCreateFeedModel model)
        {
            // The envelope starts empty and is replaced by the return value of Create in whichever
            // branch runs.
            Response<ResponseUserPost> response = new Response<ResponseUserPost>();
            List<ResponseUserPost> lstResponseUserPosts = new List<ResponseUserPost>();
            try
            {
                // Uses ||, so one non-empty field is enough. For example, a title of "  Hi " with
                // an all-space message passes. The check short-circuits, so the message is trimmed
                // only when the title is empty; a null field that does get trimmed throws, and the
                // catch block reports it.
                if (model.PostTitle.Trim().Length > 0 || model.PostMessage.Trim().Length > 0)
                {
                    ResponseUserPost createUserPostResponse = _UserPostRepository.createUserPost(model);
                    // The repository signals failure with a zero or negative UserPostId rather
                    // than an exception; that result is then dropped and replaced by a placeholder
                    // entry.
                    if (createUserPostResponse.UserPostId > 0)
                    {
                        string strMessage;
                        // IsSave picks only the message text; the code is CODE_SUCCESS_RESPONSE
                        // either way, and the returned object goes back to the client unchanged.
                        if (model.IsSave == false)
                            strMessage = Utility.MSG_POST_CREATED;
                        else
                            strMessage = Utility.MSG_POST_DRAFT;
                        lstResponseUserPosts.Add(createUserPostResponse);
                        response = response.Create(true, strMessage, Utility.CODE_SUCCESS_RESPONSE, lstResponseUserPosts, "");

                        // The HTTP status is OK here and on the failure branches below. Clients
                        // must read success from the envelope's flag and code, not from the
                        // status.
                        responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<ResponseUserPost>(response, HttpStatusCode.OK);
                    }
                    else
                    {
                        string strMessage;
                        if (model.IsSave == false)
                            strMessage = Utility.MSG_POST_NOT_CREATED;
                        else
                            strMessage = Utility.MSG_POST_NOT_DRAFT;

                        // A placeholder with UserPostId 0 takes the place of the repository
                        // result, so clients still find an entry to read when creation fails.
                        lstResponseUserPosts.Add(new ResponseUserPost { UserPostId = 0 });
                        response = response.Create(false, strMessage, Utility.CODE_DATA_NOT_FOUND, lstResponseUserPosts, "");
                        responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<ResponseUserPost>(response, HttpStatusCode.OK);
                    }
                }
                else
                {
                    // Reached only when both trimmed fields are empty; the title check runs first
                    // and decides the wording.
                    string message = string.Empty;
                    if (model.PostTitle.Trim().Length == 0)
                    {
                        message = "Please fill the Title of post.";
                    }
                    else if (model.PostMessage.Trim().Length == 0)
                    {
                        message = "Please fill the Description of post.";
                    }
                    else
                    {
                        message = "Please fill the Title and Description of post.";
                    }
                    // Validation failures reuse CODE_DATA_NOT_FOUND with a placeholder entry, so
                    // clients can tell them from repository failures only by the message text.
                    lstResponseUserPosts.Add(new ResponseUserPost { UserPostId = 0 });
                    response = response.Create(false, message, Utility.CODE_DATA_NOT_FOUND, lstResponseUserPosts, "");
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<ResponseUserPost>(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a NullReferenceException from trimming a missing field,
                // becomes a failed envelope. Its message is the exception text, and it is still
                // sent with status OK.
                lstResponseUserPosts.Add(new ResponseUserPost { UserPostId = 0 });
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, lstResponseUserPosts, "");
                responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<ResponseUserPost>(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        /// <summary>
        /// Returns the detail of one post to the requester identified by model.UserId, applying
        /// visibility rules to the repository result in order. Hidden posts are refused first. Next
        /// the owner is served. Other users are served a published non-private post, or any post
        /// whose IsSaved flag is set. The rest are refused with a private or not-found message.
        /// Refusals keep CODE_SUCCESS_RESPONSE with the flag false, while a non-positive id means
        /// no post and gives CODE_DATA_NOT_FOUND.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response<PostDetailModelResponse>))]
        [Route("userPostDetail")]
        [CommonAuthorization()]
        public IHttpActionResult UserPostDetail(ResponseUserPostDetail model)
        {
            Response<PostDetailModelResponse> response = new Response<PostDetailModelResponse>();
            List<PostDetailModelResponse> lstPostDetailModelResponse = new List<PostDetailModelResponse>();
            // Shared feeds list: branches that allow viewing add the detail to it, and refusing
            // branches leave it empty. The wrapper sent on a refusal still names the owner's
            // userId but carries no post.
            List<PostDetailResponse> lstPostDetailResponse = new List<PostDetailResponse>();
            try
            {
                // The repository result drives every branch below; if it is null, reading
                // UserPostId throws and the catch block answers.
                PostDetailResponse feedDetail = _UserPostRepository.getUserPostDetail(model);

                if (feedDetail.UserPostId > 0)
                {
                    // Hidden is checked before ownership, so even the owner gets the hide message
                    // and no post.
                    if (feedDetail.IsHide)
                    {
                        lstPostDetailModelResponse.Add(new PostDetailModelResponse { userId = feedDetail.UserId, feeds = lstPostDetailResponse });
                        response = response.Create(false, Utility.MSG_POST_HIDE, Utility.CODE_SUCCESS_RESPONSE, lstPostDetailModelResponse, "");
                        responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<PostDetailModelResponse>(response, HttpStatusCode.OK);
                    }
                    else if (feedDetail.UserId == model.UserId)
                    {
                        // The owner gets the detail whatever its private, published or saved flags
                        // say, as long as it is not hidden.
                        lstPostDetailResponse.Add(feedDetail);
                        lstPostDetailModelResponse.Add(new PostDetailModelResponse { userId = feedDetail.UserId, feeds = lstPostDetailResponse });
                        response = response.Create(true, Utility.MSG_DataReceived, Utility.CODE_SUCCESS_RESPONSE, lstPostDetailModelResponse, "");
                        responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<PostDetailModelResponse>(response, HttpStatusCode.OK);
                    }
                    else if (feedDetail.UserId != model.UserId && !feedDetail.IsPrivate && feedDetail.IsPublish || (feedDetail.UserId != model.UserId && feedDetail.IsSaved))
                    {
                        lstPostDetailResponse.Add(feedDetail);
                        lstPostDetailModelResponse.Add(new PostDetailModelResponse { userId = feedDetail.UserId, feeds = lstPostDetailResponse });
                        response = response.Create(true, Utility.MSG_DataReceived, Utility.CODE_SUCCESS_RESPONSE, lstPostDetailModelResponse, "");
                        responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<PostDetailModelResponse>(response, HttpStatusCode.OK);
                    }
                    else
                    {
                        // Reached by non-owners for posts that are not saved and are not both
                        // published and non-private. The private flag is tested first when
                        // choosing the refusal message.
                        if (feedDetail.IsPrivate)
                        {
                            lstPostDetailModelResponse.Add(new PostDetailModelResponse { userId = feedDetail.UserId, feeds = lstPostDetailResponse });
                            response = response.Create(false, Utility.MSG_POST_PRIVATE, Utility.CODE_SUCCESS_RESPONSE, lstPostDetailModelResponse, "");
                            responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<PostDetailModelResponse>(response, HttpStatusCode.OK);
                        }
                        else if (feedDetail.IsPublish)
                        {
                            lstPostDetailResponse.Add(feedDetail);
                            lstPostDetailModelResponse.Add(new PostDetailModelResponse { userId = feedDetail.UserId, feeds = lstPostDetailResponse });
                            response = response.Create(true, Utility.MSG_DataReceived, Utility.CODE_SUCCESS_RESPONSE, lstPostDetailModelResponse, "");
                            responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<PostDetailModelResponse>(response, HttpStatusCode.OK);
                        }
                        else
                        {
                            // Refusal for a non-private, unpublished post; the message says not
                            // found, but the code is still CODE_SUCCESS_RESPONSE and the wrapper
                            // still names the owner.
                            lstPostDetailModelResponse.Add(new PostDetailModelResponse { userId = feedDetail.UserId, feeds = lstPostDetailResponse });
                            response = response.Create(false, Utility.MSG_DataNotFound, Utility.CODE_SUCCESS_RESPONSE, lstPostDetailModelResponse, "");
                            responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<PostDetailModelResponse>(response, HttpStatusCode.OK);
                        }
                    }
                }
                else
                {
                    // A non-positive UserPostId counts as a missing post. Unlike the refusals
                    // above, the data list is empty and the code is CODE_DATA_NOT_FOUND.
                    response = response.Create(false, Utility.MSG_DataNotFound, Utility.CODE_DATA_NOT_FOUND, new List<PostDetailModelResponse>(), "");
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<PostDetailModelResponse>(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                // Exceptions return an empty data list with CODE_EXCEPTION and the exception text
                // as the message.
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, new List<PostDetailModelResponse>(), "");
                responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<PostDetailModelResponse>(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        /// <summary>
        /// Saves edits to an existing post. The repository result goes into the list before it is
        /// checked, so both the success and the failure envelope carry what the repository
        /// returned. Success requires a positive UserPostId.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response<RequestCreateFeedModel>))]
        [Route("updateuserpost")]
        [System.Web.Mvc.ValidateInput(false)]
        [CommonAuthorization()]
        public IHttpActionResult updateUserPost(RequestCreateFeedModel model)
        {
            // Logs the incoming model through ExtensionMethods.ErrorLog before any processing, so
            // the request is recorded even when the update later fails or throws.
            ExtensionMethods.ErrorLog("Request", "UserPostController.cs", "updateUserPost", model);
            Response<ResponseUserPost> response = new Response<ResponseUserPost>();
            List<ResponseUserPost> lstResponseUserPosts = new List<ResponseUserPost>();
            try
            {
                ResponseUserPost updateUserPostResponse = _UserPostRepository.updateUserPost(model);
                // Added before the id check. If the repository returns null, the null entry is
                // added, the next line throws, and the catch block appends a placeholder, leaving
                // two entries in the list.
                lstResponseUserPosts.Add(updateUserPostResponse);
                if (updateUserPostResponse.UserPostId > 0)
                {
                    response = response.Create(true, Utility.MSG_DATA_SAVED, Utility.CODE_SUCCESS_RESPONSE, lstResponseUserPosts, "");
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<ResponseUserPost>(response, HttpStatusCode.OK);
                }
                else
                {
                    // On failure the repository's own object, with its non-positive id, is sent
                    // back rather than a fresh placeholder.
                    response = response.Create(false, Utility.MSG_DATA_NOT_SAVED, Utility.CODE_DATA_NOT_FOUND, lstResponseUserPosts, "");
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<ResponseUserPost>(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                lstResponseUserPosts.Add(new ResponseUserPost { UserPostId = 0 });
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, lstResponseUserPosts, "");
                responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<ResponseUserPost>(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        /// <summary>
        /// Returns users for a RequestTaggedUsers query, passing the repository's list through
        /// unchanged as the envelope data. An empty list gives CODE_DATA_NOT_FOUND with a fresh
        /// empty list. A null list throws on Count and is reported as CODE_EXCEPTION.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response<ResponseTaggedUsers>))]
        [Route("userList")]
        [CommonAuthorization()]
        public IHttpActionResult userList(RequestTaggedUsers model)
        {

            Response<ResponseTaggedUsers> response = new Response<ResponseTaggedUsers>();
            try
            {
                // No result list is built here; the repository's list itself becomes the data, in
                // the order the repository gave it.
                List<ResponseTaggedUsers> userListResponse = _UserPostRepository.userList(model);
                if (userListResponse.Count > 0)
                {
                    response = response.Create(true, Utility.MSG_USERS_FOUND, Utility.CODE_SUCCESS_RESPONSE, userListResponse, "");
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<ResponseTaggedUsers>(response, HttpStatusCode.OK);
                }
                else
                {
                    response = response.Create(false, Utility.MSG_USERS_NOT_FOUND, Utility.CODE_DATA_NOT_FOUND, new List<ResponseTaggedUsers>(), "");
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<ResponseTaggedUsers>(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, new List<ResponseTaggedUsers>(), "");
                responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<ResponseTaggedUsers>(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        //custom chat tagged list
        [HttpPost]
        [ResponseType(typeof(Response<ResponseTaggedUsers>))]
        [Route("chatUserList")]
        [CommonAuthorization()]
        public IHttpActionResult chatUserList(RequestTaggedUsers model)
        {

            // Same shape as userList but backed by the repository's chatUserList query. Its
            // success and failure messages are the same MSG_USERS_FOUND and MSG_USERS_NOT_FOUND
            // constants, so the two endpoints cannot be told apart by message.
            Response<ResponseTaggedUsers> response = new Response<ResponseTaggedUsers>();
            try
            {
                List<ResponseTaggedUsers> chatUserListResponse = _UserPostRepository.chatUserList(model);
                // Zero entries is the only failure test; the contents of the entries are not
                // inspected.
                if (chatUserListResponse.Count > 0)
                {
                    response = response.Create(true, Utility.MSG_USERS_FOUND, Utility.CODE_SUCCESS_RESPONSE, chatUserListResponse, "");
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<ResponseTaggedUsers>(response, HttpStatusCode.OK);
                }
                else
                {
                    response = response.Create(false, Utility.MSG_USERS_NOT_FOUND, Utility.CODE_DATA_NOT_FOUND, new List<ResponseTaggedUsers>(), "");
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<ResponseTaggedUsers>(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, new List<ResponseTaggedUsers>(), "");
                responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<ResponseTaggedUsers>(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;

        }

        /// <summary>
        /// Reports a post through the repository and relies only on the isSuccess flag it returns.
        /// On success the repository's object is sent back. On failure a default
        /// CommonCommentResponse stands in, so the list still holds one entry.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response<CommonCommentResponse>))]
        [Route("reportPost")]
        [CommonAuthorization()]
        public IHttpActionResult reportPost(RequestReportPost model)
        {

            Response<CommonCommentResponse> response = new Response<CommonCommentResponse>();
            List<CommonCommentResponse> lstCommonCommentResponse = new List<CommonCommentResponse>();
            try
            {
                CommonCommentResponse reportPostResponse = _UserPostRepository.reportPost(model);
                // A null result throws here when isSuccess is read, and the catch block answers.
                if (reportPostResponse.isSuccess)
                {
                    lstCommonCommentResponse.Add(reportPostResponse);

                    response = response.Create(true, Utility.MSG_POST_REPORTED, Utility.CODE_SUCCESS_RESPONSE, lstCommonCommentResponse, "");

                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<CommonCommentResponse>(response, HttpStatusCode.OK);
                }
                else
                {
                    lstCommonCommentResponse.Add(new CommonCommentResponse());
                    response = response.Create(false, Utility.MSG_POST_NOT_REPORTED, Utility.CODE_DATA_NOT_FOUND, lstCommonCommentResponse, "");
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<CommonCommentResponse>(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                lstCommonCommentResponse.Add(new CommonCommentResponse());
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, lstCommonCommentResponse, "");
                responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<CommonCommentResponse>(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }
        /// <summary>
        /// Deletes a post. Like createUserPost, it checks the request first: when UserId is zero or
        /// negative the repository is never called, and the answer is MSG_UNABLE_TO_DELETE_POST
        /// with CODE_DATA_NOT_FOUND.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response<CommonCommentResponse>))]
        [Route("deletePost")]
        [CommonAuthorization()]
        public IHttpActionResult deletePost(RequestPostCommonModel model)
        {

            Response<CommonCommentResponse> response = new Response<CommonCommentResponse>();
            List<CommonCommentResponse> lstCommonCommentResponse = new List<CommonCommentResponse>();
            try
            {
                // Only UserId is checked here; every other field of the model reaches the
                // repository unchecked.
                if (model.UserId > 0)
                {
                    CommonCommentResponse deletePostResponse = _UserPostRepository.deletePost(model);
                    // The repository's isSuccess decides between the deleted and not-deleted
                    // messages; a failed delete sends a default CommonCommentResponse rather than
                    // the returned object.
                    if (deletePostResponse.isSuccess)
                    {
                        lstCommonCommentResponse.Add(deletePostResponse);

                        response = response.Create(true, Utility.MSG_POST_DELETED, Utility.CODE_SUCCESS_RESPONSE, lstCommonCommentResponse, "");

                        responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<CommonCommentResponse>(response, HttpStatusCode.OK);
                    }
                    else
                    {
                        lstCommonCommentResponse.Add(new CommonCommentResponse());
                        response = response.Create(false, Utility.MSG_POST_NOT_DELETED, Utility.CODE_DATA_NOT_FOUND, lstCommonCommentResponse, "");
                        responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<CommonCommentResponse>(response, HttpStatusCode.OK);
                    }
                }
                else
                {
                    lstCommonCommentResponse.Add(new CommonCommentResponse());
                    response = response.Create(false, Utility.MSG_UNABLE_TO_DELETE_POST, Utility.CODE_DATA_NOT_FOUND, lstCommonCommentResponse, "");
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<CommonCommentResponse>(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                lstCommonCommentResponse.Add(new CommonCommentResponse());
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, lstCommonCommentResponse, "");
                responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<CommonCommentResponse>(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        //getting users tagged in feed
        [HttpPost]
        [ResponseType(typeof(Response<ResponseTaggedUsers>))]
        [Route("feedTaggedUserList")]
        [CommonAuthorization()]
        public IHttpActionResult feedTaggedUserList(RequestLikedUser model)
        {

            // Returns the users tagged in a post. It takes RequestLikedUser, the same request type
            // postLikedUserList uses, and its messages and codes match userList.
            Response<ResponseTaggedUsers> response = new Response<ResponseTaggedUsers>();
            try
            {
                List<ResponseTaggedUsers> taggedUserListResponse = _UserPostRepository.getFeedTaggedUserList(model);
                // An empty tag list is reported as a failure with CODE_DATA_NOT_FOUND, so clients
                // must treat "no tags" and "not found" the same way.
                if (taggedUserListResponse.Count > 0)
                {
                    response = response.Create(true, Utility.MSG_USERS_FOUND, Utility.CODE_SUCCESS_RESPONSE, taggedUserListResponse, "");
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<ResponseTaggedUsers>(response, HttpStatusCode.OK);
                }
                else
                {
                    response = response.Create(false, Utility.MSG_USERS_NOT_FOUND, Utility.CODE_DATA_NOT_FOUND, new List<ResponseTaggedUsers>(), "");
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<ResponseTaggedUsers>(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, new List<ResponseTaggedUsers>(), "");
                responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<ResponseTaggedUsers>(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        /// <summary>
        /// Passes the save request to the repository and answers MSG_DATA_SAVED or
        /// MSG_DATA_NOT_SAVED from its isSuccess flag. The returned object is sent back only on
        /// success; failures carry a default instance.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response<CommonCommentResponse>))]
        [Route("saveFeed")]
        [System.Web.Mvc.ValidateInput(false)]
        [CommonAuthorization()]
        public IHttpActionResult saveFeed(RequestSaveUserPost model)
        {
            Response<CommonCommentResponse> response = new Response<CommonCommentResponse>();
            List<CommonCommentResponse> lstCommonCommentResponse = new List<CommonCommentResponse>();
            try
            {

                CommonCommentResponse success = _UserPostRepository.saveFeed(model);

                if (success.isSuccess)
                {
                    lstCommonCommentResponse.Add(success);
                    response = response.Create(true, Utility.MSG_DATA_SAVED, Utility.CODE_SUCCESS_RESPONSE, lstCommonCommentResponse, "");
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<CommonCommentResponse>(response, HttpStatusCode.OK);
                }
                else
                {
                    lstCommonCommentResponse.Add(new CommonCommentResponse());
                    response = response.Create(false, Utility.MSG_DATA_NOT_SAVED, Utility.CODE_DATA_NOT_FOUND, lstCommonCommentResponse, "");
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<CommonCommentResponse>(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                lstCommonCommentResponse.Add(new CommonCommentResponse());
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, lstCommonCommentResponse, "");
                responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<CommonCommentResponse>(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        //getting list of users who liked the post
        [HttpPost]
        [ResponseType(typeof(Response<ResponseTaggedUsers>))]
        [Route("postLikedUserList")]
        [CommonAuthorization()]
        public IHttpActionResult postLikedUserList(RequestLikedUser model)
        {

            // Returns the users who liked a post, using the same list pattern as userList but with
            // the generic data messages reworded.
            Response<ResponseTaggedUsers> response = new Response<ResponseTaggedUsers>();
            try
            {
                List<ResponseTaggedUsers> postLikedUserListResponse = _UserPostRepository.postLikedUserList(model);
                if (postLikedUserListResponse.Count > 0)
                {
                    // Every occurrence of the exact, case-sensitive word Data in the shared
                    // message is replaced with "Post liked User". If the constant does not contain
                    // Data, the message goes out unchanged.
                    response = response.Create(true, Utility.MSG_DataReceived.Replace("Data", "Post liked User"), Utility.CODE_SUCCESS_RESPONSE, postLikedUserListResponse, "");
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<ResponseTaggedUsers>(response, HttpStatusCode.OK);
                }
                else
                {
                    // The not-found text is reworded the same way, and the data list is a fresh
                    // empty list.
                    response = response.Create(false, Utility.MSG_DataNotFound.Replace("Data", "Post liked User"), Utility.CODE_DATA_NOT_FOUND, new List<ResponseTaggedUsers>(), "");
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<ResponseTaggedUsers>(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, new List<ResponseTaggedUsers>(), "");
                responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<ResponseTaggedUsers>(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        //marking a user post as viewed
        [HttpPost]
        [ResponseType(typeof(Response<ResponseMarkedView>))]
        [Route("markViewed")]
        [CommonAuthorization()]
        public IHttpActionResult markViewed(RequestPostCommonModel model)
        {
            // Passes the request to the repository's markViewed and reports the shared data-saved
            // or data-not-saved messages from the isSuccess flag. The repository's
            // ResponseMarkedView is returned only on success; failures carry a default instance.
            Response<ResponseMarkedView> response = new Response<ResponseMarkedView>();
            List<ResponseMarkedView> lstResponseMarkedView = new List<ResponseMarkedView>();
            try
            {

                ResponseMarkedView success = _UserPostRepository.markViewed(model);

                if (success.isSuccess)
                {
                    lstResponseMarkedView.Add(success);
                    response = response.Create(true, Utility.MSG_DATA_SAVED, Utility.CODE_SUCCESS_RESPONSE, lstResponseMarkedView, "");
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<ResponseMarkedView>(response, HttpStatusCode.OK);
                }
                else
                {
                    lstResponseMarkedView.Add(new ResponseMarkedView());
                    response = response.Create(false, Utility.MSG_DATA_NOT_SAVED, Utility.CODE_DATA_NOT_FOUND, lstResponseMarkedView, "");
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<ResponseMarkedView>(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                lstResponseMarkedView.Add(new ResponseMarkedView());
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, lstResponseMarkedView, "");
                responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<ResponseMarkedView>(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        /// <summary>
        /// Get Post List
        /// </summary>  
        [AcceptVerbs("POST")]
        [Route("getuserfeed")]
        [ResponseType(typeof(Response<RootEventObject>))]
        [CommonAuthorization()]
        public IHttpActionResult GetAllUserFeed(FeedRequest model)
        {
            // Logs the request twice: through ExtensionMethods.ErrorLog with the model, and
            // through log4net on the next line.
            ExtensionMethods.ErrorLog("GetAllUserFeed Request", "UserPostController.cs", "GetAllUserFeed", model);
            // ErrorFormat formats "Request" with the model as an argument. The string has no
            // placeholder, so only the word Request is written, at error level; the same holds for
            // the response log below.
            Log.ErrorFormat("Request", model);
            Response<RootEventObject> response = new Response<RootEventObject>();
            List<RootEventObject> lstRootEventObject = new List<RootEventObject>();
            try
            {
                // Returns one root object rather than a list; the action wraps it in a
                // single-entry list on success.
                RootEventObject objRootPostResponse = _UserPostRepository.getuserfeed(model);
                Log.ErrorFormat("Response", objRootPostResponse);
                // A positive userId on the returned root object is the only success test; any
                // other value is treated as no feed.
                if (objRootPostResponse.userId > 0)
                {
                    lstRootEventObject.Add(objRootPostResponse);
                    response = response.Create(true, Utility.MSG_POST_RECEIVED, Utility.CODE_SUCCESS_RESPONSE, lstRootEventObject, "");
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<RootEventObject>(response, HttpStatusCode.OK);
                }
                else
                {
                    response = response.Create(false, Utility.MSG_POST_NOT_RECEIVED, Utility.CODE_EXCEPTION, lstRootEventObject, "");
                    // The one branch in this controller that changes the HTTP status, answering
                    // NotFound with an empty list. It uses CODE_EXCEPTION, so clients reading the
                    // code see the same value as for a thrown exception.
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<RootEventObject>(response, HttpStatusCode.NotFound);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged through ErrorLog with their message before the envelope is
                // built; unlike the not-found branch, the status stays OK.
                ExtensionMethods.ErrorLog(ex.Message, "UserPostController.cs", "GetAllUserFeed", model);
                response = response.Create(false, ex.Message.ToString(), Utility.CODE_EXCEPTION, lstRootEventObject, "");
                responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<RootEventObject>(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        /// <summary>
        /// Delete notifications of the user
        /// </summary> 
        [HttpPost]
        [ResponseType(typeof(Response<DeleteNotificationResponse>))]
        [Route("DeleteNotification")]
        [CommonAuthorization()]
        public IHttpActionResult DeleteNotification(DeleteNotificationRequest model)
        {
            // Deletes notifications through the repository. It reads the capitalised IsSuccess
            // property, unlike the isSuccess flag of CommonCommentResponse. On failure it reuses
            // the data-not-saved message with a default DeleteNotificationResponse.
            Response<DeleteNotificationResponse> response = new Response<DeleteNotificationResponse>();
            List<DeleteNotificationResponse> lstDeleteNotificationResponse = new List<DeleteNotificationResponse>();
            try
            {
                DeleteNotificationResponse returnResponse = _UserPostRepository.DeleteNotification(model);

                if (returnResponse.IsSuccess)
                {
                    lstDeleteNotificationResponse.Add(returnResponse);
                    response = response.Create(true, Utility.MSG_DELETE_REQUEST_SUCCESS, Utility.CODE_SUCCESS_RESPONSE, lstDeleteNotificationResponse, "");
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<DeleteNotificationResponse>(response, HttpStatusCode.OK);
                }
                else
                {
                    lstDeleteNotificationResponse.Add(new DeleteNotificationResponse());
                    response = response.Create(false, Utility.MSG_DATA_NOT_SAVED, Utility.CODE_DATA_NOT_FOUND, lstDeleteNotificationResponse, "");
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<DeleteNotificationResponse>(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                lstDeleteNotificationResponse.Add(new DeleteNotificationResponse());
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, lstDeleteNotificationResponse, "");
                responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<DeleteNotificationResponse>(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }


        /// <summary>
        /// BlockUser
        /// Purpose: Block selected user
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response<BlockUserResponse>))]
        [Route("BlockUser")]
        [CommonAuthorization()]
        public IHttpActionResult BlockUser(BlockUserRequest model)
        {
            // Logs the request before processing, passing the class name without the .cs suffix
            // used by the other ErrorLog calls in this controller.
            ExtensionMethods.ErrorLog("BlockUser Request", "UserPostController", "BlockUser", model);
            Response<BlockUserResponse> response = new Response<BlockUserResponse>();
            List<BlockUserResponse> lstBlockUserResponse = new List<BlockUserResponse>();
            try
            {
                BlockUserResponse objBlockUserResponse = _UserPostRepository.BlockUser(model);

                // The message text comes from the repository result in both branches, so the
                // repository decides the wording rather than Utility constants.
                if (objBlockUserResponse.IsSuccess)
                {
                    lstBlockUserResponse.Add(objBlockUserResponse);
                    response = response.Create(true, objBlockUserResponse.Message, Utility.CODE_SUCCESS_RESPONSE, lstBlockUserResponse, "");
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<BlockUserResponse>(response, HttpStatusCode.OK);
                }
                else
                {
                    lstBlockUserResponse.Add(new BlockUserResponse());
                    // On failure the message is read from the returned object, but the list
                    // carries a new empty BlockUserResponse instead of that object.
                    response = response.Create(false, objBlockUserResponse.Message, Utility.CODE_DATA_NOT_FOUND, lstBlockUserResponse, "");
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<BlockUserResponse>(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                lstBlockUserResponse.Add(new BlockUserResponse());
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, lstBlockUserResponse, "");
                responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<BlockUserResponse>(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        /// <summary>
        /// RemoveFollower
        /// Purpose: Remove selected user from followers
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response<BlockUserResponse>))]
        [Route("RemoveFollower")]
        [CommonAuthorization()]
        public IHttpActionResult RemoveFollower(RemoveFolloerRequest model)
        {
            // Removes a follower using BlockUserResponse as its result type. It follows
            // BlockUser's pattern, including taking the message from the repository result, but
            // does not log the request.
            Response<BlockUserResponse> response = new Response<BlockUserResponse>();
            List<BlockUserResponse> lstBlockUserResponse = new List<BlockUserResponse>();
            try
            {
                BlockUserResponse objBlockUserResponse = _UserPostRepository.RemoveFollower(model);

                if (objBlockUserResponse.IsSuccess)
                {
                    lstBlockUserResponse.Add(objBlockUserResponse);
                    response = response.Create(true, objBlockUserResponse.Message, Utility.CODE_SUCCESS_RESPONSE, lstBlockUserResponse, "");
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<BlockUserResponse>(response, HttpStatusCode.OK);
                }
                else
                {
                    lstBlockUserResponse.Add(new BlockUserResponse());
                    // As in BlockUser, the failure message comes from the repository object while
                    // the data is a fresh default instance.
                    response = response.Create(false, objBlockUserResponse.Message, Utility.CODE_DATA_NOT_FOUND, lstBlockUserResponse, "");
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<BlockUserResponse>(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                lstBlockUserResponse.Add(new BlockUserResponse());
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, lstBlockUserResponse, "");
                responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<BlockUserResponse>(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        /// <summary>
        /// UnBlockUser
        /// Purpose: Unblock selected user
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response<BlockUserResponse>))]
        [Route("UnBlockUser")]
        [CommonAuthorization()]
        public IHttpActionResult UnBlockUser(BlockUserRequest model)
        {
            // Takes the same BlockUserRequest as BlockUser and mirrors it, except that it calls
            // the repository's UnBlockUser and does not log the request.
            Response<BlockUserResponse> response = new Response<BlockUserResponse>();
            List<BlockUserResponse> lstBlockUserResponse = new List<BlockUserResponse>();
            try
            {
                BlockUserResponse objBlockUserResponse = _UserPostRepository.UnBlockUser(model);

                if (objBlockUserResponse.IsSuccess)
                {
                    lstBlockUserResponse.Add(objBlockUserResponse);
                    response = response.Create(true, objBlockUserResponse.Message, Utility.CODE_SUCCESS_RESPONSE, lstBlockUserResponse, "");
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<BlockUserResponse>(response, HttpStatusCode.OK);
                }
                else
                {
                    lstBlockUserResponse.Add(new BlockUserResponse());
                    // The repository's message is passed through on failure too; a null result
                    // would already have thrown when IsSuccess was read and been answered by the
                    // catch block.
                    response = response.Create(false, objBlockUserResponse.Message, Utility.CODE_DATA_NOT_FOUND, lstBlockUserResponse, "");
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<BlockUserResponse>(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                lstBlockUserResponse.Add(new BlockUserResponse());
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, lstBlockUserResponse, "");
                responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage<BlockUserResponse>(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }
    }
}
