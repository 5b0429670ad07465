/*
 * Serves the user-facing profile, feed, follow, account-setting, notification, invitation,
 * reporting and feedback endpoints, all under the "api" route prefix. Each action passes its bound
 * request model to one of four injected services (IUserProfile, IAccountSetting, IReportUser,
 * IUserFeedback). It then turns the service result into an envelope holding a success flag, a
 * message, a Utility code and data, built either as Response<T> and wrapped by
 * Converter.ApiResponseMessage, or as ResponseMobileApi<T> returned directly. Almost every path
 * answers with HTTP 200, so callers tell success, not-found and exception apart by the flag and
 * code in the body. A service exception is caught inside the action and sent back as its message
 * with CODE_EXCEPTION.
 */
#region

using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net;
using System.Web.Http;
using System.Web.Http.Description;
using GalnoVo.Api.CommonUtility;
using GalnoVo.Api.Filters;
using GalnoVo.Api.Models;
using GalnoVo.Common.Interface;
using GalnoVo.Common.Model;
using GalnoVo.Common.Utilities;
using GalnoVo.Infrastructure.Repository;

#endregion

namespace GalnoVo.Api.Controllers
{
    /// <summary>
    /// Every Route below is relative to this prefix, so followFriend is reached at
    /// api/followFriend. Every action in the class also carries the CommonAuthorization filter
    /// attribute.
    /// </summary>
    [RoutePrefix("api")]
    public class UserProfileController : ApiController
    {
        /// <summary>
        /// Result slot shared by the IHttpActionResult actions. Each of them assigns it on every
        /// branch (success, failure, exception and, where present, the validation or security-code
        /// branch) right before returning it, so no action returns a value left behind by another
        /// call.
        /// </summary>
        private IHttpActionResult responseIHttpActionResult;
        /// <summary>
        /// Service behind most actions: follows, profile read and update, feeds, follower and
        /// following lists, notification list and count, friend requests, notification settings,
        /// password change, professional referral, user-type change, blocked users, profile
        /// deletion and follow count.
        /// </summary>
        private IUserProfile _IUserProfile;
        /// <summary>
        /// Service for account settings, marking notifications read, logout, the security-code
        /// invitation and AccountSwitch.
        /// </summary>
        private IAccountSetting _IAccountSetting;

        /// <summary>
        /// Used only by ReportToUser.
        /// </summary>
        private IReportUser _IReportUser;
        /// <summary>
        /// Used only by SaveFeedback.
        /// </summary>
        private IUserFeedback _IUserFeedback;
        #region constructors

        /// <summary>
        /// Receives the four services from whatever builds the controller and stores them as given.
        /// None of them is checked for null here.
        /// </summary>
        public UserProfileController(IUserProfile _iUserProfile, IAccountSetting _iAccountSetting,
            IReportUser _iReportUser, IUserFeedback _iUserFeedback)
        {
            this._IReportUser = _iReportUser;
            this._IUserFeedback = _iUserFeedback;
            this._IUserProfile = _iUserProfile;
            this._IAccountSetting = _iAccountSetting;
        }

        #endregion


        /// <summary>
        /// Sends the request to the profile service's followFriend, and the result's isSuccess
        /// picks the branch. On success the service result itself becomes the single data item,
        /// with the service's own message. On failure the data is one default
        /// ResponseFollowRequest, with the service message and CODE_DATA_NOT_FOUND. Both branches
        /// answer HTTP 200.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof (Response<ResponseFollowRequest>))]
        [Route("followFriend")]
        [CommonAuthorization]
        public IHttpActionResult followFriend(RequestConnectToFriend model)
        {
            Response<ResponseFollowRequest> response = new Response<ResponseFollowRequest>();
            // Data is always sent as a list, even for one object, so clients read the first
            // element. The failure and exception branches add a default-constructed object, so the
            // list still has exactly one element when nothing was found.
            List<ResponseFollowRequest> responseData = new List<ResponseFollowRequest>();

            try
            {
                // Any exception thrown here, including from reading the result, goes to the catch
                // below. There its message becomes the envelope message, with CODE_EXCEPTION.
                var result = _IUserProfile.followFriend(model);

                if (result.isSuccess)
                {
                    responseData.Add(result);
                    // Create returns the envelope that gets sent, so its result is assigned back
                    // into response. ApiResponseMessage then pairs that envelope with the HTTP
                    // status given.
                    response = response.Create(true, result.Message, Utility.CODE_SUCCESS_RESPONSE, responseData);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
                else
                {
                    responseData.Add(new ResponseFollowRequest());
                    response = response.Create(false, result.Message, Utility.CODE_DATA_NOT_FOUND, responseData);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                responseData.Add(new ResponseFollowRequest());
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, responseData);
                responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
            }

            return responseIHttpActionResult;
        }


        /// <summary>
        /// Same mapping as followFriend, except the messages are the fixed MSG_DATA_SAVED and
        /// MSG_DATA_NOT_SAVED constants rather than the service's message.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof (Response<CommonCommentResponse>))]
        [Route("followMultipleFriend")]
        [CommonAuthorization]
        public IHttpActionResult followMultipleFriend(RequestFollowMultiple model)
        {
            Response<CommonCommentResponse> response = new Response<CommonCommentResponse>();
            List<CommonCommentResponse> responseData = new List<CommonCommentResponse>();

            try
            {
                var result = _IUserProfile.followMultipleFriend(model);

                if (result.isSuccess)
                {
                    responseData.Add(result);
                    response = response.Create(true, Utility.MSG_DATA_SAVED, Utility.CODE_SUCCESS_RESPONSE, responseData);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
                else
                {
                    responseData.Add(new CommonCommentResponse());
                    response = response.Create(false, Utility.MSG_DATA_NOT_SAVED, Utility.CODE_DATA_NOT_FOUND,
                        responseData);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                responseData.Add(new CommonCommentResponse());
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, responseData);
                responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
            }

            return responseIHttpActionResult;
        }


        #region User Profile

        /// <summary>
        /// Used to get user complete profile
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [ResponseType(typeof (Response<ResponseUserProfileModel>))]
        [Route("userProfileDetail")]
        [CommonAuthorization]
        public IHttpActionResult userProfileDetail(RequestUserProfileDetail model)
        {
            Response<ResponseUserProfileModel> response = new Response<ResponseUserProfileModel>();
            List<ResponseUserProfileModel> responseData = new List<ResponseUserProfileModel>();

            try
            {
                // Returns the complete profile for the request as a single object.
                var result = _IUserProfile.getUserProfileDetail(model);

                // A profile counts as found only when the object is non-null and has a positive
                // UserId. For example, a result with UserId 0 is reported as MSG_DataNotFound with
                // CODE_DATA_NOT_FOUND and one blank model, just like a null result.
                if (result != null && result.UserId > 0)
                {
                    responseData.Add(result);
                    response = response.Create(true, Utility.MSG_DataReceived, Utility.CODE_SUCCESS_RESPONSE, responseData);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
                else
                {
                    responseData.Add(new ResponseUserProfileModel());
                    response = response.Create(false, Utility.MSG_DataNotFound, Utility.CODE_DATA_NOT_FOUND, responseData);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                responseData.Add(new ResponseUserProfileModel());
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, responseData);
                responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
            }

            return responseIHttpActionResult;
        }

        /// <summary>
        /// user profile update
        /// </summary>
        [HttpPost]
        [ResponseType(typeof (Response<CommonCommentResponse>))]
        [Route("updateUserProfile")]
        [CommonAuthorization]
        public IHttpActionResult updateUserProfile(ResponseUserProfileModel model)
        {
            // Accepts a ResponseUserProfileModel, the same type userProfileDetail returns, so a
            // client can post back the shape it read. The fixed profile-updated and not-updated
            // messages replace whatever message the service result holds.
            Response<CommonCommentResponse> response = new Response<CommonCommentResponse>();
            List<CommonCommentResponse> responseData = new List<CommonCommentResponse>();

            try
            {
                var result = _IUserProfile.updateUserProfile(model);

                if (result.isSuccess)
                {
                    responseData.Add(result);
                    response = response.Create(true, Utility.MSG_PROFILE_UPDATED, Utility.CODE_SUCCESS_RESPONSE,
                        responseData);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
                else
                {
                    responseData.Add(new CommonCommentResponse());
                    response = response.Create(false, Utility.MSG_PROFILE_NOT_UPDATED, Utility.CODE_DATA_NOT_FOUND,
                        responseData);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                // Only this action's exception branch writes to ErrorLog. It passes the failing
                // model along with the message and action name, and logs before the error envelope
                // is built.
                ExtensionMethods.ErrorLog(ex.Message, "UserProfileControlles.cs", "Action:updateUserProfile", model);

                responseData.Add(new CommonCommentResponse());
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, responseData);
                responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
            }

            return responseIHttpActionResult;
        }

        #endregion

        #region USer Feeds

        /// <summary>
        /// The service's list is sent as the data unchanged. For example, three feed items give a
        /// data array of those three. A null or empty list gives one blank
        /// UserFeedsByUserIdResponse with MSG_USER_FEED_NOT_FOUND and CODE_DATA_NOT_FOUND.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof (Response<UserFeedsByUserIdResponse>))]
        [Route("userFeedsByUserId")]
        [CommonAuthorization]
        public IHttpActionResult userFeedsByUserId(RequestUserFeedsByUserId model)
        {
            Response<UserFeedsByUserIdResponse> response = new Response<UserFeedsByUserIdResponse>();
            List<UserFeedsByUserIdResponse> responseData = new List<UserFeedsByUserIdResponse>();

            try
            {
                List<UserFeedsByUserIdResponse> result = _IUserProfile.getUserFeedsByUserId(model);

                if (result != null && result.Count > 0)
                {
                    // Here the result list is passed directly to Create, and responseData is used
                    // only by the not-found and exception branches.
                    response = response.Create(true, Utility.MSG_USER_FEED_FOUND, Utility.CODE_SUCCESS_RESPONSE, result);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
                else
                {
                    responseData.Add(new UserFeedsByUserIdResponse());
                    response = response.Create(false, Utility.MSG_USER_FEED_NOT_FOUND, Utility.CODE_DATA_NOT_FOUND,
                        responseData);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                responseData.Add(new UserFeedsByUserIdResponse());
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, responseData);
                responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        /// <summary>
        /// Variant that returns one RootEventObject as the single data item instead of a list of
        /// feed entries. Every call is written to ErrorLog on entry with the request model, and
        /// exceptions are logged again before the error envelope is built.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response<UserFeedsByUserIdResponse>))]
        [Route("userFeedsByUserIdV2")]
        [CommonAuthorization]
        public IHttpActionResult userFeedsByUserIdV2(RequestUserFeedsByUserId model)
        {
            // Runs before the try block, so the request is recorded even when the service call
            // fails.
            ExtensionMethods.ErrorLog("userFeedsByUserIdV2 Request", "UserProfilerController.cs", "userFeedsByUserIdV2", model);
            Response<RootEventObject> response = new Response<RootEventObject>();
            List<RootEventObject> responseData = new List<RootEventObject>();
            try
            {
                RootEventObject result = this._IUserProfile.getUserFeedsByUserIdV2(model);
                // Success is decided by a positive userId on the returned object, not by a count
                // or flag.
                if (result.userId > 0)
                {
                    responseData.Add(result);
                    // Create is called here with an extra empty-string argument, a form used only
                    // in this action.
                    response = response.Create(true, Utility.MSG_POST_RECEIVED, Utility.CODE_SUCCESS_RESPONSE, responseData, "");
                    this.responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
                else
                {
                    // The not-found branch sends MSG_POST_NOT_RECEIVED with CODE_EXCEPTION, an
                    // empty data list and HTTP 404. This is the only handled outcome in the class
                    // sent with a non-200 HTTP status.
                    response = response.Create(false, Utility.MSG_POST_NOT_RECEIVED, Utility.CODE_EXCEPTION, responseData, "");
                    this.responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.NotFound);
                }
            }
            catch (Exception ex)
            {
                ExtensionMethods.ErrorLog(ex.Message, "UserProfilerController.cs", "userFeedsByUserIdV2", model);
                response = response.Create(false, ex.Message.ToString(), Utility.CODE_EXCEPTION, responseData, "");
                this.responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
            }
            return this.responseIHttpActionResult;
        }

        /// <summary>
        /// Takes the same request type and applies the same mapping as userFeedsByUserId, but reads
        /// its list from getUserFeedsForChat.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof (Response<UserFeedsByUserIdResponse>))]
        [Route("userFeedsForChat")]
        [CommonAuthorization]
        public IHttpActionResult userFeedsForChat(RequestUserFeedsByUserId model)
        {
            Response<UserFeedsByUserIdResponse> response = new Response<UserFeedsByUserIdResponse>();
            List<UserFeedsByUserIdResponse> responseData = new List<UserFeedsByUserIdResponse>();
            try
            {
                List<UserFeedsByUserIdResponse> result = _IUserProfile.getUserFeedsForChat(model);

                if (result != null && result.Count > 0)
                {
                    response = response.Create(true, Utility.MSG_USER_FEED_FOUND, Utility.CODE_SUCCESS_RESPONSE, result);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
                else
                {
                    responseData.Add(new UserFeedsByUserIdResponse());
                    response = response.Create(false, Utility.MSG_USER_FEED_NOT_FOUND, Utility.CODE_DATA_NOT_FOUND,
                        responseData);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                responseData.Add(new UserFeedsByUserIdResponse());
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, responseData);
                responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        #endregion

        #region Following and Followers

        /// <summary>
        /// Unlike the feed endpoints, the not-found and exception branches here send an empty list
        /// rather than one blank item. For example, a user with no followers gets success false,
        /// MSG_FOLLOWERS_NOT_FOUND, CODE_DATA_NOT_FOUND, an empty data array and HTTP 200.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof (Response<ResponseFollowingUsers>))]
        [Route("getUserFollowersList")]
        [CommonAuthorization]
        public IHttpActionResult getUserFollowersList(RequestFollowers model)
        {
            Response<ResponseFollowingUsers> response = new Response<ResponseFollowingUsers>();
            try
            {
                List<ResponseFollowingUsers> result = _IUserProfile.getUserFollowersList(model);

                if (result != null && result.Count > 0)
                {
                    response = response.Create(true, Utility.MSG_FOLLOWERS_FOUND, Utility.CODE_SUCCESS_RESPONSE, result);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
                else
                {
                    response = response.Create(false, Utility.MSG_FOLLOWERS_NOT_FOUND, Utility.CODE_DATA_NOT_FOUND,
                        new List<ResponseFollowingUsers>());
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION,
                    new List<ResponseFollowingUsers>());
                responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        /// <summary>
        /// Takes the same RequestFollowers type as the followers list and uses the same empty-list
        /// convention. It differs only in calling getUserFollowingList and in using the generic
        /// MSG_DataReceived and MSG_DataNotFound messages.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof (Response<ResponseFollowingUsers>))]
        [Route("getUserFollowingList")]
        [CommonAuthorization]
        public IHttpActionResult getUserFollowingList(RequestFollowers model)
        {
            Response<ResponseFollowingUsers> response = new Response<ResponseFollowingUsers>();
            try
            {
                List<ResponseFollowingUsers> result = _IUserProfile.getUserFollowingList(model);

                if (result != null && result.Count > 0)
                {
                    response = response.Create(true, Utility.MSG_DataReceived, Utility.CODE_SUCCESS_RESPONSE, result);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
                else
                {
                    response = response.Create(false, Utility.MSG_DataNotFound, Utility.CODE_DATA_NOT_FOUND,
                        new List<ResponseFollowingUsers>());
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION,
                    new List<ResponseFollowingUsers>());
                responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        #endregion

        #region Account Setting

        /// <summary>
        /// Used to change notification request from app.
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [ResponseType(typeof (Response<ResponseChangeNotification>))]
        [Route("changeNotificationSetting")]
        [CommonAuthorization]
        public IHttpActionResult changeNotificationSetting(RequestChangeNotification model)
        {
            Response<ResponseChangeNotification> response = new Response<ResponseChangeNotification>();
            List<ResponseChangeNotification> responseData = new List<ResponseChangeNotification>();
            // Only this action and getUserAccountSetting check ModelState. When model binding or
            // validation failed, the service is never called, and the reply is MSG_INVALID_REQ
            // with CODE_OTHER_ISSUE and one blank item.
            if (ModelState.IsValid)
            {
                try
                {
                    var result = _IUserProfile.changeNotificationSetting(model);

                    // The service result decides the branch through IsSuccess, and its Message is
                    // passed through unchanged on both success and failure.
                    if (result.IsSuccess)
                    {
                        responseData.Add(result);
                        response = response.Create(true, result.Message, Utility.CODE_SUCCESS_RESPONSE, responseData);
                        responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                    }
                    else
                    {
                        responseData.Add(new ResponseChangeNotification());
                        response = response.Create(false, result.Message, Utility.CODE_DATA_NOT_FOUND, responseData);
                        responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                    }
                }
                catch (Exception ex)
                {
                    responseData.Add(new ResponseChangeNotification());
                    response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, responseData);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
            }
            else
            {
                responseData.Add(new ResponseChangeNotification());
                response = response.Create(false, Utility.MSG_INVALID_REQ, Utility.CODE_OTHER_ISSUE, responseData);
                responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        /// <summary>
        /// To get user's account setting
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [ResponseType(typeof (Response<ResponseUserAccountSetting>))]
        [Route("getUserAccountSetting")]
        [CommonAuthorization]
        public IHttpActionResult getUserAccountSetting(RequestUserAccountSetting model)
        {
            Response<ResponseUserAccountSetting> response = new Response<ResponseUserAccountSetting>();
            List<ResponseUserAccountSetting> responseData = new List<ResponseUserAccountSetting>();
            if (ModelState.IsValid)
            {
                try
                {
                    // Unlike changeNotificationSetting, this reads from the account-setting
                    // service rather than the profile service.
                    var result = _IAccountSetting.getUserAccountSetting(model);

                    // Found means a positive UserId on the returned settings. Zero or a negative
                    // value gives MSG_DataNotFound with one blank ResponseUserAccountSetting.
                    if (result.UserId > 0)
                    {
                        responseData.Add(result);
                        response = response.Create(true, Utility.MSG_DataReceived, Utility.CODE_SUCCESS_RESPONSE,
                            responseData);
                        responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                    }
                    else
                    {
                        responseData.Add(new ResponseUserAccountSetting());
                        response = response.Create(false, Utility.MSG_DataNotFound, Utility.CODE_DATA_NOT_FOUND,
                            responseData);
                        responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                    }
                }
                catch (Exception ex)
                {
                    responseData.Add(new ResponseUserAccountSetting());
                    response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, responseData);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
            }
            else
            {
                responseData.Add(new ResponseUserAccountSetting());
                response = response.Create(false, Utility.MSG_INVALID_REQ, Utility.CODE_OTHER_ISSUE, responseData);
                responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        /// <summary>
        /// To change user's account setting
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [ResponseType(typeof (Response<CommonCommentResponse>))]
        [Route("changeAccountSetting")]
        [CommonAuthorization]
        public IHttpActionResult changeAccountSetting(RequestAccountSetting model)
        {
            Response<CommonCommentResponse> response = new Response<CommonCommentResponse>();
            List<CommonCommentResponse> responseData = new List<CommonCommentResponse>();
            try
            {
                // The service returns a plain bool, so the controller builds the data item itself:
                // isSuccess true on success, a default CommonCommentResponse on failure.
                var result = _IAccountSetting.changeSetting(model);

                if (result)
                {
                    responseData.Add(new CommonCommentResponse(){isSuccess=result});
                    response = response.Create(true, Utility.MSG_DATA_SAVED, Utility.CODE_SUCCESS_RESPONSE, responseData);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
                else
                {
                    responseData.Add(new CommonCommentResponse());
                    response = response.Create(false, Utility.MSG_DATA_NOT_SAVED, Utility.CODE_DATA_NOT_FOUND,
                        responseData);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                responseData.Add(new CommonCommentResponse());
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, responseData);
                responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        /// <summary>
        /// Sends one invitation e-mail to the address in the request without calling any injected
        /// service. It reads the GenericaMailer.html template, fills its placeholders with the
        /// invitation title and body constants, and hands a one-item list to
        /// CommonMethods.SendMails. Success is reported whenever all of that finishes without
        /// throwing.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof (Response<CommonCommentResponse>))]
        [Route("sendMail")]
        [CommonAuthorization]
        public IHttpActionResult sendMail(RequestMailSend model)
        {
            Response<CommonCommentResponse> response = new Response<CommonCommentResponse>();
            List<CommonCommentResponse> responseData = new List<CommonCommentResponse>();
            try
            {
                List<EmailModel> emailList = new List<EmailModel>();

                // The template is read again on every call through a new SignUpRepository, and any
                // read failure ends in the catch with CODE_EXCEPTION.
                string templateReadContent = new SignUpRepository().ReadEmailformats("GenericaMailer.html");
                // string.Replace substitutes every occurrence of the marker. When the template
                // lacks a marker, the text passes through unchanged rather than failing.
                templateReadContent = templateReadContent.Replace("[textTitle]", Utility.MSG_TITLE_NORMAL_INVITATION);
                templateReadContent = templateReadContent.Replace("[textbody]", Utility.MSG_NORMAL_INVITATION);

                // The mail type is the integer value of the MailTypes member. The subject reuses
                // the title constant, so the subject line and the template heading match. The user
                // name is left empty.
                emailList.Add(new EmailModel()
                {
                    mailType = (int)MailTypes.NORAMALINVITE,
                    subject = Utility.MSG_TITLE_NORMAL_INVITATION,
                    body = templateReadContent,
                    userEmail = model.Email,
                    userName = ""
                });

                CommonMethods _CommonMethods = new CommonMethods();
                // Mails are sent through the list-based SendMails overload, here with a single
                // entry built from model.Email.
                _CommonMethods.SendMails(emailList);

                responseData.Add(new CommonCommentResponse(){isSuccess=true});
                // The success message is the literal "Mail Sent" rather than a Utility constant.
                response = response.Create(true, "Mail Sent", Utility.CODE_SUCCESS_RESPONSE, responseData);
                responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                responseData.Add(new CommonCommentResponse());
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, responseData);
                responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        #endregion

        #region Notifications

        /// <summary>
        /// The notification list from the service is passed through as the data. A null or empty
        /// list gives success false, MSG_DataNotFound and an empty array.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof (Response<ResponseNotification>))]
        [Route("getUserNotificationList")]
        [CommonAuthorization]
        public IHttpActionResult getUserNotificationList(RequestNotification model)
        {
            Response<ResponseNotification> response = new Response<ResponseNotification>();

            try
            {
                var result = _IUserProfile.getUserNotificationList(model);

                if (result != null && result.Count > 0)
                {
                    response = response.Create(true, Utility.MSG_DataReceived, Utility.CODE_SUCCESS_RESPONSE, result);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
                else
                {
                    response = response.Create(false, Utility.MSG_DataNotFound, Utility.CODE_DATA_NOT_FOUND,
                        new List<ResponseNotification>());
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, new List<ResponseNotification>());
                responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        /// <summary>
        /// GET form of the same route. Web API picks between the two actions by HTTP verb, and
        /// binds userId and pageNo, being simple types, from the query string.
        /// </summary>
        [HttpGet]
        [ResponseType(typeof (Response<ResponseNotification>))]
        [Route("getUserNotificationList")]
        [CommonAuthorization]
        public IHttpActionResult getUserNotificationList(long userId, int pageNo)
        {
            // Builds the request object the POST form would receive. For example,
            // ?userId=42&pageNo=1 gives a RequestNotification with userId 42 and pageNo 1, after
            // which the logic matches the POST action exactly.
            RequestNotification model = new RequestNotification()
                                        {
                                            pageNo = pageNo,
                                            userId = userId
                                        };


            Response<ResponseNotification> response = new Response<ResponseNotification>();
            try
            {
                var result = _IUserProfile.getUserNotificationList(model);

                if (result != null && result.Count > 0)
                {
                    response = response.Create(true, Utility.MSG_DataReceived, Utility.CODE_SUCCESS_RESPONSE, result);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
                else
                {
                    response = response.Create(false, Utility.MSG_DataNotFound, Utility.CODE_DATA_NOT_FOUND,
                        new List<ResponseNotification>());
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, new List<ResponseNotification>());
                responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        [HttpPost]
        [ResponseType(typeof(Response<ResponseNotificationCount>))]
        [Route( "getNotificationCount")]
        [CommonAuthorization]
        public IHttpActionResult GetNotificationCount(RequestNotification model)
        {
            Response<ResponseNotificationCount> response = new Response<ResponseNotificationCount>();
            try
            {
                ResponseNotificationCount result = _IUserProfile.GetNotificationCount(model);
                // Only null counts as not found here. A non-null count object is a success even
                // when every count in it is zero.
                if (result != null)
                {
                    var responseData = new List<ResponseNotificationCount>();
                    responseData.Add(result);
                    response = response.Create(true, Utility.MSG_DataReceived, Utility.CODE_SUCCESS_RESPONSE,
                        responseData);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
                else
                {
                    response = response.Create(false, Utility.MSG_DataNotFound, Utility.CODE_DATA_NOT_FOUND,
                        new List<ResponseNotificationCount>());
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION,
                    new List<ResponseNotificationCount>());
                responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }


        [HttpPost]
        [ResponseType(typeof (Response<ResponseFriendRequest>))]
        [Route("acceptRejectFriendRequest")]
        [CommonAuthorization]
        public IHttpActionResult acceptRejectFriendRequest(RequestFriendRequest model)
        {
            Response<ResponseFriendRequest> response = new Response<ResponseFriendRequest>();
            try
            {
                // The service both performs the accept or reject and reports the outcome. Success
                // sends its result with the generic MSG_DataReceived message, and failure sends an
                // empty list.
                ResponseFriendRequest result = _IUserProfile.acceptRejectFriendRequest(model);
                if (result.IsSuccess)
                {
                    var responseData = new List<ResponseFriendRequest>();
                    responseData.Add(result);
                    response = response.Create(true, Utility.MSG_DataReceived, Utility.CODE_SUCCESS_RESPONSE, responseData);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
                else
                {
                    response = response.Create(false, Utility.MSG_DataNotFound, Utility.CODE_DATA_NOT_FOUND,
                        new List<ResponseFriendRequest>());
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION,
                    new List<ResponseFriendRequest>());
                responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        [HttpPost]
        [ResponseType(typeof (Response<CommonCommentResponse>))]
        [Route("readNotification")]
        [CommonAuthorization]
        public IHttpActionResult readNotification(RequestReadNotification model)
        {
            Response<CommonCommentResponse> response = new Response<CommonCommentResponse>();
            List<CommonCommentResponse> responseData = new List<CommonCommentResponse>();
            try
            {
                // Marking notifications read goes through the account-setting service, which
                // returns a bool that is turned into a CommonCommentResponse the same way as in
                // changeAccountSetting.
                var result = _IAccountSetting.readNotification(model);

                if (result)
                {
                    responseData.Add(new CommonCommentResponse(){isSuccess=result});
                    response = response.Create(true, Utility.MSG_DATA_SAVED, Utility.CODE_SUCCESS_RESPONSE, responseData);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
                else
                {
                    responseData.Add(new CommonCommentResponse());
                    response = response.Create(false, Utility.MSG_DATA_NOT_SAVED, Utility.CODE_DATA_NOT_FOUND,
                        responseData);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                responseData.Add(new CommonCommentResponse());
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, responseData);
                responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        #endregion

        #region changePassword

        /// <summary>
        /// This is used to change password 
        /// </summary>
        /// <returns></returns>
        [ResponseType(typeof (object))]
        [Route("changePassword")]
        [CommonAuthorization]
        [AcceptVerbs("POST")]
        public IHttpActionResult resetPassword(ChangePasswordModel changePasswordViewModel)
        {
            // Served at api/changePassword and restricted to POST by AcceptVerbs. The data list
            // stays empty on every path, so the service's message plus the flag and code carry the
            // outcome.
            Response<object> response = new Response<object>();
            List<object> responseData = new List<object>();
            try
            {
                var result = _IUserProfile.changePassword(changePasswordViewModel);

                if (result.IsSuccess)
                {
                    response = response.Create(true, result.Message, Utility.CODE_SUCCESS_RESPONSE, responseData);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
                else
                {
                    // Failure uses CODE_ERROR_CODE instead of CODE_DATA_NOT_FOUND, so code-based
                    // client handling sees a different value for this endpoint than for most
                    // others.
                    response = response.Create(false, result.Message, Utility.CODE_ERROR_CODE, responseData);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, responseData);
                responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        /// <summary>
        /// This is used to invite professionals
        /// </summary>
        /// <returns></returns>
        [ResponseType(typeof (object))]
        [Route("referProfessional")]
        [CommonAuthorization]
        [AcceptVerbs("POST")]
        public IHttpActionResult professionalInvitation(RequestInviteProfessional InvitationModel)
        {
            Response<object> response = new Response<object>();
            List<object> responseData = new List<object>();
            try
            {
                // Served at api/referProfessional. The mapping is the same as for changePassword:
                // service message on both branches, CODE_ERROR_CODE on failure, and an empty data
                // list.
                var result = _IUserProfile.InviteProfessional(InvitationModel);
                if (result.IsSuccess)
                {
                    response = response.Create(true, result.Message, Utility.CODE_SUCCESS_RESPONSE, responseData);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
                else
                {
                    response = response.Create(false, result.Message, Utility.CODE_ERROR_CODE, responseData);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, responseData);
                responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        #endregion
        #region Notifications

        [HttpPost]
        [ResponseType(typeof (Response<ChangePasswordResponse>))]
        [Route("logout")]
        [CommonAuthorization]
        public IHttpActionResult logout(RequestLgout model)
        {
            Response<ChangePasswordResponse> response = new Response<ChangePasswordResponse>();
            List<ChangePasswordResponse> responseData = new List<ChangePasswordResponse>();
            try
            {
                // Logout goes through the account-setting service. On success its
                // ChangePasswordResponse result is echoed as the single data item, with the fixed
                // saved and not-saved messages.
                var result = _IAccountSetting.Logout(model);

                if (result.IsSuccess)
                {
                    responseData.Add(result);
                    response = response.Create(true, Utility.MSG_DATA_SAVED, Utility.CODE_SUCCESS_RESPONSE,
                        responseData);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
                else
                {
                    responseData.Add(new ChangePasswordResponse());
                    response = response.Create(false, Utility.MSG_DATA_NOT_SAVED, Utility.CODE_DATA_NOT_FOUND,
                        responseData);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                responseData.Add(new ChangePasswordResponse());
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, responseData);
                responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        #endregion

        [HttpPost]
        [ResponseType(typeof (Response<ChangePasswordResponse>))]
        [Route("invitation")]
        [CommonAuthorization]
        public IHttpActionResult invitation(RequestInvitation model)
        {
            Response<ChangePasswordResponse> response = new Response<ChangePasswordResponse>();
            List<ChangePasswordResponse> responseData = new List<ChangePasswordResponse>();


            // Gate checked before any other work and outside the try block. The request's password
            // must equal the secureKey app setting under ordinal, case-sensitive string equality.
            // Any mismatch returns "Invalid security code." with CODE_EXCEPTION, and the account
            // service is never called.
            if (model.password == ConfigurationManager.AppSettings["secureKey"])
            {
                try
                {
                    // The address is checked with the IsValidEmailAddress extension before the
                    // service runs. An address that fails the check gets the literal "Please enter
                    // a valid email." with CODE_DATA_NOT_FOUND.
                    if (model.emailId.IsValidEmailAddress())
                    {
                        // The invitation is recorded by the service first. The e-mail is built and
                        // sent only afterwards, and only when that call reports success.
                        var result = _IAccountSetting.ProfessionalInvitation(model);

                        if (result.IsSuccess)
                        {
                            responseData.Add(result);
                            string templateReadContent =
                                new SignUpRepository().ReadEmailformats("GenericaMailer.html");
                            templateReadContent = templateReadContent.Replace("[textTitle]",
                                "Invitation Mail");
                            // The service's result message becomes both the mail body and the
                            // envelope message, so the recipient and the caller see the same text.
                            templateReadContent = templateReadContent.Replace("[textbody]", result.Message);
                            // Sends through the three-argument overload (address, subject, body)
                            // to the address from the request. If the template read or the send
                            // throws at this point, the catch sends CODE_EXCEPTION even though
                            // ProfessionalInvitation has already run.
                            new CommonMethods().SendMails(model.emailId, "Invitation Mail", templateReadContent);

                            response = response.Create(true, result.Message, Utility.CODE_SUCCESS_RESPONSE,
                                responseData);
                            responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                        }
                        else
                        {
                            responseData.Add(new ChangePasswordResponse());
                            response = response.Create(false, result.Message, Utility.CODE_DATA_NOT_FOUND,
                                responseData);
                            responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                        }
                    }
                    else
                    {
                        responseData.Add(new ChangePasswordResponse());
                        response = response.Create(false, "Please enter a valid email.", Utility.CODE_DATA_NOT_FOUND,
                            responseData);
                        responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                    }
                }
                catch (Exception ex)
                {
                    responseData.Add(new ChangePasswordResponse());
                    response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, responseData);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
            }
            else
            {
                responseData.Add(new ChangePasswordResponse());
                response = response.Create(false, "Invalid security code.", Utility.CODE_EXCEPTION,
                    responseData);
                responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
            }

            return responseIHttpActionResult;
        }

        [HttpPost]
        [ResponseType(typeof (Response<InvitationToIndividualResponse>))]
        [Route("AccountSwitch")]
        [CommonAuthorization]
        public IHttpActionResult AccountSwitch(AccountSwitchRequest model)
        {
            Response<InvitationToIndividualResponse> response = new Response<InvitationToIndividualResponse>();
            List<InvitationToIndividualResponse> responseData = new List<InvitationToIndividualResponse>();
            try
            {
                // The account-setting service performs the switch and returns the invitation
                // details. The e-mail follows only on success.
                var result = _IAccountSetting.AccountSwitch(model);

                if (result.IsSuccess)
                {
                    responseData.Add(result);
                    string templateReadContent = new SignUpRepository().ReadEmailformats("GenericaMailer.html");
                    templateReadContent = templateReadContent.Replace("[textTitle]", "Invitation Mail");
                    templateReadContent = templateReadContent.Replace("[textbody]", result.Message);
                    // The recipient is result.emailId, the address returned by the service, not a
                    // value from the request model. The mail body is the service's message, as in
                    // invitation.
                    new CommonMethods().SendMails(result.emailId, "Invitation Mail", templateReadContent);


                    response = response.Create(true, result.Message, Utility.CODE_SUCCESS_RESPONSE, responseData);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
                else
                {
                    responseData.Add(new InvitationToIndividualResponse());
                    response = response.Create(false, result.Message, Utility.CODE_DATA_NOT_FOUND, responseData);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                responseData.Add(new InvitationToIndividualResponse());
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, responseData);
                responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        [HttpPost]
        [ResponseType(typeof (Response<ChangeUserTypeResponse>))]
        [Route("ChangeUserType")]
        [CommonAuthorization]
        public IHttpActionResult ChangeUserType(ChangeUserTypeRequest model)
        {
            Response<ChangeUserTypeResponse> response = new Response<ChangeUserTypeResponse>();

            List<ChangeUserTypeResponse> responseData = new List<ChangeUserTypeResponse>();
            try
            {
                // responseData is never filled in this action, so every branch sends an empty
                // array and the outcome lives only in the flag, message and code.
                var result = _IUserProfile.ChangeUserType(model);

                if (result.IsSuccess)
                {
                    response = response.Create(true, Utility.MSG_DATA_SAVED, Utility.CODE_SUCCESS_RESPONSE, responseData);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
                else
                {
                    response = response.Create(false, Utility.MSG_DATA_NOT_SAVED, Utility.CODE_DATA_NOT_FOUND,
                        responseData);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, responseData);
                responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        [HttpPost]
        [ResponseType(typeof (Response<BlockedUserResponse>))]
        [Route("blockedUserList")]
        [CommonAuthorization]
        public IHttpActionResult blockedUserList(BlockedUserListRequest model)
        {
            Response<BlockedUserResponse> response = new Response<BlockedUserResponse>();
            List<BlockedUserResponse> responseData = new List<BlockedUserResponse>();

            try
            {
                // Follows the same list convention as userFeedsByUserId: the service list is
                // passed through when non-empty, otherwise one blank BlockedUserResponse. It also
                // reuses the user-feed found and not-found message constants.
                List<BlockedUserResponse> result = _IUserProfile.getBlockedUserList(model);

                if (result != null && result.Count > 0)
                {
                    response = response.Create(true, Utility.MSG_USER_FEED_FOUND, Utility.CODE_SUCCESS_RESPONSE, result);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
                else
                {
                    responseData.Add(new BlockedUserResponse());
                    response = response.Create(false, Utility.MSG_USER_FEED_NOT_FOUND, Utility.CODE_DATA_NOT_FOUND,
                        responseData);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                responseData.Add(new BlockedUserResponse());
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, responseData);
                responseIHttpActionResult = new Converter().ApiResponseMessage(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        #region marketplace api

        /// <summary>
        /// This api is used to Mark Delete user profile info
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [ResponseType(typeof (ResponseMobileApi<bool>))]
        [Route("DeleteProfile")]
        [CommonAuthorization]
        public ResponseMobileApi<bool> DeleteProfile(BlockUserCommonRequest model)
        {
            // The ResponseMobileApi actions return the envelope object itself instead of an
            // IHttpActionResult, so Web API serializes it with a status this action does not set.
            // The value Create returns is discarded and the same response instance is returned,
            // with data equal to the service's bool, or false on failure and exception.
            ResponseMobileApi<bool> response = new ResponseMobileApi<bool>();
            try
            {
                bool result = _IUserProfile.DeleteProfile(model);
                if (result)
                {
                    response.Create(true, Utility.MSG_MARKED_DELETED, Utility.CODE_SUCCESS_RESPONSE, result);
                }
                else
                {
                    response.Create(false, Utility.MSG_NOT_MARKED_DELETED, Utility.CODE_DATA_NOT_FOUND, false);
                }
            }
            catch (Exception ex)
            {
                response.Create(false, ex.Message, Utility.CODE_EXCEPTION, false);
            }

            return response;
        }

        /// <summary>
        /// Used to save user profile reporting
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [ResponseType(typeof (ResponseMobileApi<bool>))]
        [Route("ReportToUser")]
        [CommonAuthorization]
        public ResponseMobileApi<bool> ReportToUser(ReportUserRequest model)
        {
            ResponseMobileApi<bool> response = new ResponseMobileApi<bool>();
            try
            {
                // Saves the report through the report service, and its bool picks between
                // MSG_USER_REPORTED and MSG_USER_NOT_REPORTED.
                bool result = _IReportUser.ReportToUser(model);
                if (result)
                {
                    response.Create(true, Utility.MSG_USER_REPORTED, Utility.CODE_SUCCESS_RESPONSE, result);
                }
                else
                {
                    response.Create(false, Utility.MSG_USER_NOT_REPORTED, Utility.CODE_DATA_NOT_FOUND, false);
                }
            }
            catch (Exception ex)
            {
                response.Create(false, ex.Message, Utility.CODE_EXCEPTION, false);
            }

            return response;
        }

        /// <summary>
        /// This api is used to save user feedback
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [ResponseType(typeof (ResponseMobileApi<bool>))]
        [Route("SaveFeedback")]
        [CommonAuthorization]
        public ResponseMobileApi<bool> SaveFeedback(FeedbackRequest model)
        {
            ResponseMobileApi<bool> response = new ResponseMobileApi<bool>();
            try
            {
                // The feedback service's bool decides the outcome. Success and failure differ in
                // the flag, the code (CODE_SUCCESS_RESPONSE or CODE_DATA_NOT_FOUND) and the data
                // value.
                bool result = _IUserFeedback.SaveFeedback(model);
                if (result)
                {
                    response.Create(true, Utility.MSG_FEEDBACK_SAVED, Utility.CODE_SUCCESS_RESPONSE, result);
                }
                else
                {
                    response.Create(false, Utility.MSG_FEEDBACK_SAVED, Utility.CODE_DATA_NOT_FOUND, false);
                }
            }
            catch (Exception ex)
            {
                response.Create(false, ex.Message, Utility.CODE_EXCEPTION, false);
            }

            return response;
        }


        [HttpPost]
        [ResponseType(typeof (ResponseMobileApi<long>))]
        [CommonAuthorization]
        [Route("GetFollowCount")]
        public ResponseMobileApi<long> GetFollowCount(RequestNotification model)
        {
            ResponseMobileApi<long> response = new ResponseMobileApi<long>();
            // Starts at 0, so an exception still returns a count of 0 in the data.
            long res = 0;
            try
            {
                res = _IUserProfile.GetFollowCount(model);
                // This action passes HttpStatusCode values as the envelope code instead of Utility
                // constants: OK on success and ExpectationFailed on exception. Those values sit
                // only inside the body and do not set the HTTP status of the reply.
                response.Create(true, Utility.MSG_DataReceived, HttpStatusCode.OK, res);
            }
            catch (Exception ex)
            {
                response.Create(false, ex.Message, HttpStatusCode.ExpectationFailed, res);
            }
            return response;
        }

        #endregion
    }
}
