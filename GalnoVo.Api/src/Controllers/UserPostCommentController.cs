/*
 * Exposes HTTP endpoints for creating, editing and listing comments on user posts, replying to
 * comments, listing and deleting replies, deleting comments and liking a post. Each action passes
 * its request model straight to the injected IUserPostComment service. It then checks one field of
 * the result (an id above zero, a non-empty list, or an isSuccess flag) to choose between a
 * success and a failure envelope built with Response<T>.Create.
 * CommonUtility.Converter.ApiResponseMessage turns that envelope into the HTTP result with status
 * 200 on every path, so clients must read the success flag and code in the body. Each action also
 * catches exceptions, whether from the service or from a null request, and reports them in the
 * same envelope with the exception message.
 */
using GalnoVo.Api.CommonUtility;
using GalnoVo.Api.Filters;
using GalnoVo.Api.Models;
using GalnoVo.Common.Interface;
using GalnoVo.Common.Model;
using GalnoVo.Common.Utilities;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;

namespace GalnoVo.Api.Controllers
{
    /// <summary>
    /// Every route here sits under the "api" prefix, for example api/postComment. Every action is
    /// POST only and guarded by CommonAuthorization (a valid temp or session token).
    /// </summary>
    [RoutePrefix("api")]
    public class UserPostCommentController : ApiController
    {
        /// <summary>
        /// Receives the comment service from whoever builds the controller; every action calls
        /// through this one reference, and the controller holds no data logic of its own.
        /// </summary>
        public UserPostCommentController(IUserPostComment _iUserPostComment)
        {
            _IUserPostComment = _iUserPostComment;

        }
        /// <summary>
        /// Shared slot that each action assigns on every branch, including the catch, just before
        /// returning it; a new branch that skipped the assignment would return whatever the field
        /// last held, which starts as null.
        /// </summary>
        IHttpActionResult responseIHttpActionResult = null;
        /// <summary>
        /// Set only in the constructor; no action checks it for null, so if it were null each call
        /// would throw inside the try block and come back as an error envelope.
        /// </summary>
        IUserPostComment _IUserPostComment;

        /// <summary>
        /// Creates a comment and answers with the comment list the service returns. Example: a
        /// CommentText of three spaces trims to length 0, so the service is never called and the
        /// client gets the validation message instead.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response<ResponseComment>))]
        [Route("postComment")]
        [CommonAuthorization]
        public IHttpActionResult postComment(RequestUserPostComment model)
        {
            // Created empty only so its Create method can be called; on each path the value Create
            // returns replaces it.
            Response<ResponseComment> response = new Response<ResponseComment>();
            // A null model or a null CommentText makes the Trim call throw, and the catch below
            // turns that into a failure envelope carrying the exception text rather than the
            // validation message.
            try
            {
                //Checking Comment Text //
                if (model.CommentText.Trim().Length > 0)
                {
                    //Setting Values as per db table //
                    ResponseUserPostComment responseModel = _IUserPostComment.postComment(model);

                    //Checking Whether Post Found OR NOT  //
                    if (responseModel.commentId > 0)
                    {
                        // A commentId above zero is the only success signal; the envelope then
                        // carries responseModel.commentList, not just the single new comment.
                        string message = GalnoVo.Common.Utilities.Utility.MSG_COMMENT_FOUND;
                        response = response.Create(true, message, GalnoVo.Common.Utilities.Utility.CODE_SUCCESS_RESPONSE, responseModel.commentList, ""); //Setting values in response method //
                        responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                    }
                    else
                    {
                        // A commentId of zero or below means the service did not store the
                        // comment; the client receives success false, CODE_DATA_NOT_FOUND and an
                        // empty list, never null.
                        string message = Utility.MSG_COMMENT_NOT_FOUND;
                        response = response.Create(false, message, GalnoVo.Common.Utilities.Utility.CODE_DATA_NOT_FOUND, new List<ResponseComment>(), ""); //Setting values in response method //
                        responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage(response, HttpStatusCode.OK); //Sending Response //
                    }
                }
                else
                {
                    // Blank text is reported with the same code as a failed save, so only the
                    // message tells the two cases apart.
                    string message = "Please enter comment text properly.";
                    response = response.Create(false, message, GalnoVo.Common.Utilities.Utility.CODE_DATA_NOT_FOUND, new List<ResponseComment>(), ""); //Setting values in response method //
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage(response, HttpStatusCode.OK); //Sending Response //
                }
            }
            catch (Exception ex)
            {
                // The code argument here is an empty string, whereas commentList and the delete
                // and like actions pass CODE_EXCEPTION in their catch blocks.
                response = response.Create(false, ex.Message, "", new List<ResponseComment>(), "");
                // Even an exception is returned with HTTP 200, so the success flag in the body is
                // the only failure marker a client sees.
                responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage(response, HttpStatusCode.OK);
            }
            // Holds the result set by whichever branch ran above.
            return responseIHttpActionResult;
        }

        /// <summary>
        /// Edits an existing comment. Unlike postComment it does no blank-text check, so the
        /// request goes to the service unchanged. Both outcome branches send an empty message, so
        /// success and failure differ only in flag and code.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response<ResponseComment>))]
        [Route("UpdatePostedComment")]
        [CommonAuthorization]
        public IHttpActionResult UpdatePostedComment(RequestUserPostComment model)
        {
            Response<ResponseComment> response = new Response<ResponseComment>();
            try
            {
                //Setting Values as per db table //
                ResponseUserPostComment responseModel = _IUserPostComment.UpdatePostedComment(model);

                //Checking Whether Post Found OR NOT  //
                if (responseModel.commentId > 0)
                {
                    // Same success rule as postComment: a commentId above zero, with the service's
                    // commentList returned as the data.
                    string message = GalnoVo.Common.Utilities.Utility.MSG_COMMENT_FOUND;
                    response = response.Create(true, "", GalnoVo.Common.Utilities.Utility.CODE_SUCCESS_RESPONSE, responseModel.commentList, ""); //Setting values in response method //
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
                else
                {
                    // A non-positive commentId yields success false with CODE_DATA_NOT_FOUND and
                    // an empty list.
                    string message = Utility.MSG_COMMENT_NOT_FOUND;
                    response = response.Create(false, "", GalnoVo.Common.Utilities.Utility.CODE_DATA_NOT_FOUND, new List<ResponseComment>(), ""); //Setting values in response method //
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage(response, HttpStatusCode.OK); //Sending Response //
                }
            }

            catch (Exception ex)
            {
                // Exceptions thrown by the service are reported with their message and an empty
                // code.
                response = response.Create(false, ex.Message, "", new List<ResponseComment>(), "");
                responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        /// <summary>
        /// Adds a reply to a comment after the same trimmed-length check postComment uses; the
        /// request is a RequestCommentReply and the service returns a ResponseUserCommentReply.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response<ResponseCommentReplyList>))]
        [Route("commentReply")]
        [CommonAuthorization]
        public IHttpActionResult commentReply(RequestCommentReply model)
        {
            Response<ResponseCommentReplyList> response = new Response<ResponseCommentReplyList>();
            // As in postComment, a null model or CommentText throws at Trim and is answered by the
            // catch block.
            try
            {
                
                //Checking Comment Text //
                if (model.CommentText.Trim().Length > 0)
                {
                    //Setting Values as per db table //                    
                    ResponseUserCommentReply responseModel = _IUserPostComment.commentReply(model);

                    //Checking Whether Post Found OR NOT  //
                    if (responseModel.CommentReplyId > 0)
                    {
                        // A CommentReplyId above zero counts as success; the data is the service's
                        // CommentReplyList, sent with an empty message.
                        string message = GalnoVo.Common.Utilities.Utility.MSG_REPLY_FOUND;
                        response = response.Create(true, "", GalnoVo.Common.Utilities.Utility.CODE_SUCCESS_RESPONSE, responseModel.CommentReplyList, ""); //Setting values in response method //
                        responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                    }
                    else
                    {
                        // A zero or negative CommentReplyId gives success false,
                        // CODE_DATA_NOT_FOUND and an empty reply list.
                        string message = Utility.MSG_REPLY_NOT_FOUND;
                        response = response.Create(false, "", GalnoVo.Common.Utilities.Utility.CODE_DATA_NOT_FOUND, new List<ResponseCommentReplyList>(), ""); //Setting values in response method //
                        responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage(response, HttpStatusCode.OK); //Sending Response //
                    }
                }
                else
                {
                    // Blank reply text never reaches the service; the validation message is the
                    // only non-empty message this action sends outside the catch.
                    string message = "Please enter comment text properly.";
                    response = response.Create(false, message, GalnoVo.Common.Utilities.Utility.CODE_DATA_NOT_FOUND, new List<ResponseCommentReplyList>(), ""); //Setting values in response method //
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage(response, HttpStatusCode.OK); //Sending Response //
                }
            }
            catch (Exception ex)
            {
                // As in the other create and update actions, the exception is reported with an
                // empty code.
                response = response.Create(false, ex.Message, "", new List<ResponseCommentReplyList>(), "");
                responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        /// <summary>
        /// Lists comments for the request; success depends only on whether the list the service
        /// returns has any items.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response<ResponseComment>))]
        [Route("commentList")]
        [CommonAuthorization]
        public IHttpActionResult commentList(RequestCommentList model)
        {
            Response<ResponseComment> response = new Response<ResponseComment>();
            // If the service returned null instead of an empty list, reading Count would throw,
            // and the catch would answer with CODE_EXCEPTION.
            try
            {
                //Setting Values as per db table //
                List<ResponseComment> responseModel = _IUserPostComment.commentList(model);

                //Checking Whether Post Found OR NOT  //
                if (responseModel.Count > 0)
                {
                    // Example: three comments found gives success true, CODE_SUCCESS_RESPONSE and
                    // those three items as data, in the order the service returned them.
                    string message = GalnoVo.Common.Utilities.Utility.MSG_COMMENT_FOUND;
                    response = response.Create(true, message, GalnoVo.Common.Utilities.Utility.CODE_SUCCESS_RESPONSE, responseModel, ""); //Setting values in response method //
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
                else
                {
                    // An empty list is reported with success false and CODE_DATA_NOT_FOUND, so a
                    // post with no comments yet gets the same envelope shape as a failed lookup.
                    string message = Utility.MSG_COMMENT_NOT_FOUND;
                    response = response.Create(false, message, GalnoVo.Common.Utilities.Utility.CODE_DATA_NOT_FOUND, new List<ResponseComment>(), ""); //Setting values in response method //
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage(response, HttpStatusCode.OK); //Sending Response //
                }
            }
            catch (Exception ex)
            {
                // Unlike the create, update and reply actions, this catch sends CODE_EXCEPTION.
                response = response.Create(false, ex.Message, GalnoVo.Common.Utilities.Utility.CODE_EXCEPTION, new List<ResponseComment>(), "");
                responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        /// <summary>
        /// Lists replies using the same non-empty rule as commentList, but its catch passes an
        /// empty code instead of CODE_EXCEPTION.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response<ResponseCommentReplyList>))]
        [Route("commentReplyList")]
        [CommonAuthorization]
        public IHttpActionResult commentReplyList(RequestCommentReplyList model)
        {
            Response<ResponseCommentReplyList> response = new Response<ResponseCommentReplyList>();
            // A null list from the service makes Count throw; that case and any service exception
            // come back through the catch with the exception message.
            try
            {
                //Setting Values as per db table //
                List<ResponseCommentReplyList> responseModel = _IUserPostComment.commentReplyList(model);

                //Checking Whether Post Found OR NOT  //
                if (responseModel.Count > 0)
                {
                    // Found replies are passed through exactly as the service built them, with
                    // MSG_REPLY_FOUND as the message.
                    string message = GalnoVo.Common.Utilities.Utility.MSG_REPLY_FOUND;
                    response = response.Create(true, message, GalnoVo.Common.Utilities.Utility.CODE_SUCCESS_RESPONSE, responseModel, ""); //Setting values in response method //
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
                else
                {
                    // Zero replies gives success false, CODE_DATA_NOT_FOUND and an empty reply
                    // list.
                    string message = Utility.MSG_REPLY_NOT_FOUND;
                    response = response.Create(false, message, GalnoVo.Common.Utilities.Utility.CODE_DATA_NOT_FOUND, new List<ResponseCommentReplyList>(), ""); //Setting values in response method //
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage(response, HttpStatusCode.OK); //Sending Response //
                }
            }

            catch (Exception ex)
            {
                response = response.Create(false, ex.Message, "", new List<ResponseCommentReplyList>(), "");
                responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        /// <summary>
        /// Deletes a comment; the service's isSuccess flag decides the outcome, and the response
        /// data is a one-item list built here rather than a list from the service.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response<CommonCommentResponse>))]
        [Route("deleteComment")]
        [CommonAuthorization]
        public IHttpActionResult deleteComment(DeleteCommentRequest model)
        {
            Response<CommonCommentResponse> response = new Response<CommonCommentResponse>();
            // Wrapper list so the single CommonCommentResponse fits the list parameter of Create;
            // each normal path adds exactly one item to it.
            List<CommonCommentResponse> responseCommonListModel = new List<CommonCommentResponse>();
            try
            {
                //Checking Whether Post Found OR NOT  //
                CommonCommentResponse responseModel = _IUserPostComment.deleteComment(model);
                // isSuccess is read without a null check; a null result throws and is handled by
                // the catch.
                if (responseModel.isSuccess)
                {
                    // On success the service's own object is the single list item, sent with
                    // MSG_DATA_SAVED.
                    responseCommonListModel.Add(responseModel);
                    string message = GalnoVo.Common.Utilities.Utility.MSG_DATA_SAVED;
                    response = response.Create(true, message, GalnoVo.Common.Utilities.Utility.CODE_SUCCESS_RESPONSE, responseCommonListModel, ""); //Setting values in response method //
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
                else
                {
                    // On failure a default-constructed placeholder is added, so clients find one
                    // element rather than an empty array.
                    responseCommonListModel.Add(new CommonCommentResponse());
                    string message = Utility.MSG_DATA_NOT_SAVED;
                    response = response.Create(false, message, GalnoVo.Common.Utilities.Utility.CODE_DATA_NOT_FOUND, responseCommonListModel, ""); //Setting values in response method //
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage(response, HttpStatusCode.OK); //Sending Response //
                }
            }

            catch (Exception ex)
            {
                // The catch also adds a placeholder; if the exception came after the success
                // branch had already added its item, the list would hold two entries.
                responseCommonListModel.Add(new CommonCommentResponse());
                response = response.Create(false, ex.Message, GalnoVo.Common.Utilities.Utility.CODE_EXCEPTION, responseCommonListModel, "");
                responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        /// <summary>
        /// Deletes a reply using the same wrapping and placeholder rules as deleteComment; the
        /// request body binds to ResponseUserCommentReply, the same type commentReply gets from the
        /// service.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response<CommonCommentResponse>))]
        [Route("deleteCommentReply")]
        [CommonAuthorization]
        public IHttpActionResult deleteCommentReply(ResponseUserCommentReply model)
        {
            Response<CommonCommentResponse> response = new Response<CommonCommentResponse>();
            List<CommonCommentResponse> responseCommonListModel = new List<CommonCommentResponse>();
            try
            {
                //Checking Whether Post Found OR NOT  //
                CommonCommentResponse responseModel = _IUserPostComment.deleteCommentReply(model);
                // As in deleteComment, a null result from the service throws here and ends in the
                // catch with CODE_EXCEPTION.
                if (responseModel.isSuccess)
                {
                    responseCommonListModel.Add(responseModel);
                    string message = GalnoVo.Common.Utilities.Utility.MSG_DATA_SAVED;
                    response = response.Create(true, message, GalnoVo.Common.Utilities.Utility.CODE_SUCCESS_RESPONSE, responseCommonListModel, ""); //Setting values in response method //
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
                else
                {
                    // The failure path again adds a placeholder item so the data array is never
                    // empty.
                    responseCommonListModel.Add(new CommonCommentResponse());
                    string message = Utility.MSG_DATA_NOT_SAVED;
                    response = response.Create(false, message, GalnoVo.Common.Utilities.Utility.CODE_DATA_NOT_FOUND, responseCommonListModel, ""); //Setting values in response method //
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage(response, HttpStatusCode.OK); //Sending Response //
                }
            }

            catch (Exception ex)
            {
                // The exception path uses CODE_EXCEPTION and adds one more placeholder to the same
                // list.
                responseCommonListModel.Add(new CommonCommentResponse());
                response = response.Create(false, ex.Message, GalnoVo.Common.Utilities.Utility.CODE_EXCEPTION, responseCommonListModel, "");
                responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        /// <summary>
        /// Records a like on a post through the service method LikeUserPost; its isSuccess flag
        /// selects MSG_DATA_SAVED or MSG_DATA_NOT_SAVED, and the result is wrapped in a one-item
        /// list as in the delete actions.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response<ResponseLikedComment>))]
        [Route("likeUserPost")]
        [CommonAuthorization]
        public IHttpActionResult likeUserPost(RequestPostLike model)
        {
            Response<ResponseLikedComment> response = new Response<ResponseLikedComment>();
            List<ResponseLikedComment> responseCommonListModel = new List<ResponseLikedComment>();
            try
            {
                //Checking Whether Post Found OR NOT  //
                ResponseLikedComment responseModel = _IUserPostComment.LikeUserPost(model);
                if (responseModel.isSuccess)
                {
                    responseCommonListModel.Add(responseModel);
                    string message = GalnoVo.Common.Utilities.Utility.MSG_DATA_SAVED;
                    response = response.Create(true, message, GalnoVo.Common.Utilities.Utility.CODE_SUCCESS_RESPONSE, responseCommonListModel, ""); //Setting values in response method //
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
                else
                {
                    // On failure an empty ResponseLikedComment stands in for the result, so the
                    // data array still has one element.
                    responseCommonListModel.Add(new ResponseLikedComment());
                    string message = Utility.MSG_DATA_NOT_SAVED;
                    response = response.Create(false, message, GalnoVo.Common.Utilities.Utility.CODE_DATA_NOT_FOUND, responseCommonListModel, ""); //Setting values in response method //
                    responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage(response, HttpStatusCode.OK); //Sending Response //
                }
            }

            catch (Exception ex)
            {
                // Exceptions, including a null result from LikeUserPost, are reported with
                // CODE_EXCEPTION and a placeholder item, still with HTTP 200.
                responseCommonListModel.Add(new ResponseLikedComment());
                response = response.Create(false, ex.Message, GalnoVo.Common.Utilities.Utility.CODE_EXCEPTION, responseCommonListModel, "");
                responseIHttpActionResult = new CommonUtility.Converter().ApiResponseMessage(response, HttpStatusCode.OK);
            }
            // Returns the result assigned by the branch that ran.
            return responseIHttpActionResult;
        }
    }
}
