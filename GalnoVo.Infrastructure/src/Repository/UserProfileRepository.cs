/*
 * Handles the user-profile side of a social app through an Entity Framework context. It covers
 * following and unfollowing users, answering follow requests, and reading profiles, feeds,
 * follower and following lists, notifications and blocked users. It also updates profiles,
 * passwords, user type and visibility. Reads mostly run stored procedures whose string columns
 * carry XML fragments, and private helpers at the end turn those fragments into id lists.
 * Multi-table writes run in one database transaction per call, and follow events build a push
 * payload for PushNotificationRepository plus a tblNotification row whose JSON
 * getUserNotificationList later reads back. Each public method opens and disposes its own context,
 * so no state is kept between calls and they can be called in any order.
 */
using GalnoVo.Common.Interface;
using GalnoVo.Common.Model;
using GalnoVo.Common.Utilities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Data.SqlClient;
using System.Linq;
using System.Xml.Linq;

namespace GalnoVo.Infrastructure.Repository
{
    /// <summary>
    /// The class declares no fields, so nothing read in one call is cached for the next; even
    /// getPostFiles, called per row from another method, opens its own GalnoVoContext.
    /// </summary>
    public class UserProfileRepository : IUserProfile
    {
        #region User API Methods


        /// <summary>
        /// Handles one follow or unfollow from FollowByUserId toward UserId. Without an existing
        /// follow row it creates one, and then only if the target's settings row has
        /// FollowerRequestGroupId equal to EveryBody. With an existing row, IsFollow false deletes
        /// the pair and its notifications, and any other value rewrites the flags. Failures are
        /// rolled back, logged and rethrown.
        /// </summary>
        public ResponseFollowRequest followFriend(RequestConnectToFriend request)
        {
            // The incoming request is written to the error log on every call, before any database
            // work, so every attempt leaves an entry whether it later succeeds or not.
            ExtensionMethods.ErrorLog("FollowRequest", "UserProfileRepository.cs", "followFriend", request);
            ResponseFollowRequest data = new ResponseFollowRequest();
            using (GalnoVoContext db = new GalnoVoContext())
            {
                using (var transaction = db.Database.BeginTransaction())
                {
                    try
                    {
                        // The settings row of the user being followed is read without a null
                        // check, so when no follow exists yet a tblSettings row for request.UserId
                        // is required, and its ProtectMyPosts must hold a value because it is read
                        // through .Value below.
                        var followerRequestGroup = db.tblSettings.Where(x => x.UserId == request.UserId).FirstOrDefault();
                        // Direction matters: FollowByUserId is the follower and UserId the
                        // followed user. A row for the reverse pair is a separate follow and is
                        // not found here.
                        var existingFollow = db.tblFollows.Where(x => x.FollowByUserId == request.FollowByUserId
                                                                       && x.UserId == request.UserId).FirstOrDefault();
                        var currDT = DateTime.UtcNow;
                        if (existingFollow == null)
                        {
                            if (followerRequestGroup.FollowerRequestGroupId == Convert.ToInt32(FollowerRequestGroupType.EveryBody))
                            {
                                // The new row's flags come from ProtectMyPosts. With
                                // ProtectMyPosts true, IsFollow and IsFriend both start false, a
                                // pending request waiting for acceptRejectFriendRequest. With it
                                // false, both start true, a direct follow. Per-pair notifications
                                // always start off.
                                var requestFollow = new tblFollow()
                                {
                                    IsDeleted = false,
                                    UserId = request.UserId,
                                    FollowByUserId = request.FollowByUserId,
                                    IsFollow = !followerRequestGroup.ProtectMyPosts.Value,
                                    IsFriend = !followerRequestGroup.ProtectMyPosts.Value,
                                    CreatedDate = currDT,
                                    UpdatedDate = currDT,
                                    IsNotificationsOn = false,
                                };
                                db.tblFollows.Add(requestFollow);
                                // The follow row is saved and committed before any user lookup or
                                // push work, so the follow stands even if the notification steps
                                // after it throw.
                                db.SaveChanges();
                                transaction.Commit();
                                // isSuccess is set here, but Status and Message are filled only
                                // inside the notification branch below. When sender or receiver
                                // cannot be resolved, or the receiver's setting is not Everyone,
                                // the caller gets isSuccess true with Status and Message at their
                                // defaults.
                                data.isSuccess = true;

                                // GetUser is called with 0 as the second argument for the receiver
                                // and with the receiver's id for the sender. Both results must
                                // have a UserId above zero before any notification is built.
                                var receiver = new CommonMethods().GetUser(request.UserId, 0);
                                var sender = new CommonMethods().GetUser(request.FollowByUserId, request.UserId);
                                // This test uses FollowRequestNotificationSetting.Everyone on the
                                // receiver returned by GetUser. The earlier gate used
                                // FollowerRequestGroupType.EveryBody on the tblSettings row.
                                if (receiver != null && receiver.UserId > 0 && sender != null && sender.UserId > 0 && receiver.FollowerRequestGroupId == (int)FollowRequestNotificationSetting.Everyone)
                                {
                                    // The badge is the receiver's unread count taken before the
                                    // new notification row exists, so it excludes the one being
                                    // sent. For example, 3 unread rows give badge 3 even though
                                    // the receiver will then have 4.
                                    var count = db.tblNotifications.Where(x => x.UserId == receiver.UserId && x.isRead == false).Count();
                                    FollowFriendNotification obj = new FollowFriendNotification();
                                    // The same 10-character random code becomes the payload's
                                    // UniqueKey and the stored row's UniqueId.
                                    // acceptRejectFriendRequest later finds the PR notification by
                                    // this UniqueId.
                                    var uniqCode = CommonFunction.RandomString(10);

                                    #region Push Notification

                                    // A protected account gets a PR (request) notification and
                                    // Status FollowAllowAccept. An open account gets an FF
                                    // notification and Status Follow. This matches the IsFollow
                                    // value the new row was given.
                                    if (followerRequestGroup.ProtectMyPosts.Value)
                                    {
                                        data.Status = Convert.ToInt32(FollowFriendType.FollowAllowAccept); //Request or Approve or accept 

                                        obj.badge = count;
                                        obj.alert = sender.UserName + " Would like to follow you.";
                                        obj.pushType = Convert.ToInt32(PushNotificationType.PR);
                                        obj.ReceiverId = receiver.UserId;
                                        obj.UniqueKey = uniqCode;
                                        obj.UserName = sender.UserName;
                                        obj.UserType = sender.UserType;
                                        obj.UserId = sender.UserId;
                                        obj.ProfileImage = sender.ProfileImage;
                                        obj.CreatedDate = currDT;

                                        PushNotificationModel model = new PushNotificationModel();
                                        NotificationJsonResponse<PushTypeOne> notificationResponse = new NotificationJsonResponse<PushTypeOne>();
                                        // obj is serialized and read back as PushTypeOne, so only
                                        // the properties PushTypeOne declares reach the push. That
                                        // body is wrapped under aps and serialized again into the
                                        // message string sent to the device.
                                        var body = Newtonsoft.Json.JsonConvert.DeserializeObject<PushTypeOne>(Newtonsoft.Json.JsonConvert.SerializeObject(obj));
                                        notificationResponse.aps = body;
                                        model.message = Newtonsoft.Json.JsonConvert.SerializeObject(notificationResponse);

                                        // alert is shortened only after the push message was
                                        // serialized. The device therefore shows the text with the
                                        // sender's name, while the NotificationJson stored below
                                        // keeps the short text. Moving this line above the
                                        // serialization would change what the device displays.
                                        obj.alert = "Would like to follow you.";
                                        model.deviceKey = receiver.DeviceToken;
                                        model.deviceType = receiver.DeviceType;

                                        PushNotificationRepository notificationObj = new PushNotificationRepository();
                                        // The push is sent synchronously, before the notification
                                        // row is created and saved.
                                        notificationObj.sendPushNotification(model);
                                    }
                                    else
                                    {
                                        data.Status = Convert.ToInt32(FollowFriendType.Follow); //Follow user direclty

                                        obj.badge = count;
                                        obj.alert = sender.UserName + " has started following you.";
                                        obj.pushType = Convert.ToInt32(PushNotificationType.FF);
                                        obj.ReceiverId = receiver.UserId;
                                        obj.UniqueKey = uniqCode;
                                        obj.UserName = sender.UserName;
                                        obj.UserType = sender.UserType;
                                        obj.UserId = sender.UserId;
                                        obj.ProfileImage = sender.ProfileImage;
                                        obj.CreatedDate = currDT;

                                        PushNotificationModel model = new PushNotificationModel();
                                        NotificationJsonResponse<PushTypeOne> notificationResponse = new NotificationJsonResponse<PushTypeOne>();
                                        var body = Newtonsoft.Json.JsonConvert.DeserializeObject<PushTypeOne>(Newtonsoft.Json.JsonConvert.SerializeObject(obj));
                                        notificationResponse.aps = body;
                                        model.message = Newtonsoft.Json.JsonConvert.SerializeObject(notificationResponse);

                                        obj.alert = "Started following you.";
                                        model.deviceKey = receiver.DeviceToken;
                                        model.deviceType = receiver.DeviceType;

                                        PushNotificationRepository notificationObj = new PushNotificationRepository();
                                        notificationObj.sendPushNotification(model);

                                    }
                                    #endregion

                                    #region Save Notification
                                    tblNotification notification = new tblNotification();
                                    // The stored JSON is the whole FollowFriendNotification,
                                    // including ReceiverId, badge and the shortened alert.
                                    // getUserNotificationList deserializes this string back into
                                    // ResponseNotificationModel, so renaming properties here
                                    // affects that reader.
                                    notification.NotificationJson = Newtonsoft.Json.JsonConvert.SerializeObject(obj);
                                    notification.UserId = request.UserId;
                                    notification.senderId = request.FollowByUserId;
                                    notification.NotificationType = obj.pushType;
                                    notification.isRead = false;
                                    notification.IsDeleted = false;
                                    notification.CreatedDate = currDT;
                                    notification.UniqueId = uniqCode;
                                    db.tblNotifications.Add(notification);
                                    // This SaveChanges runs after the transaction was already
                                    // committed, so the notification insert is saved on its own,
                                    // outside the follow's transaction.
                                    db.SaveChanges();
                                    data.Message = Utility.MSG_SEND_FOLLOW_REQUEST;


                                    #endregion
                                }
                            }
                            else
                            {
                                // Reached when the target's FollowerRequestGroupId is anything but
                                // EveryBody. No row is written and nothing is committed; the
                                // uncommitted transaction is discarded when its using block ends.
                                data.isSuccess = false;
                                data.Message = Utility.MSG_UN_AUTHORIZED;
                                data.Status = 0;
                            }
                        }
                        else
                        {
                            #region Delete follow notification
                            // An unfollow removes the follow row and up to three notifications.
                            // These are the pending request (PR) to the followed user, the
                            // acceptance (FF) that went back to the follower, and the follow (FF)
                            // sent to the followed user. Each lookup takes only the first match,
                            // so any older duplicate of the same kind stays.
                            if (request.IsFollow == false)
                            {
                                db.tblFollows.Remove(existingFollow);
                                var requestNotification = db.tblNotifications.Where(x => x.UserId == request.UserId && x.senderId == request.FollowByUserId && x.NotificationType == (int)PushNotificationType.PR).FirstOrDefault();
                                if (requestNotification != null)
                                {
                                    db.tblNotifications.Remove(requestNotification);
                                }
                                var acceptedNotification = db.tblNotifications.Where(x => x.UserId == request.FollowByUserId && x.senderId == request.UserId && x.NotificationType == (int)PushNotificationType.FF).FirstOrDefault();
                                if (acceptedNotification != null)
                                {
                                    db.tblNotifications.Remove(acceptedNotification);
                                }
                                var followedNotification = db.tblNotifications.Where(x => x.UserId == request.UserId && x.senderId == request.FollowByUserId && x.NotificationType == (int)PushNotificationType.FF).FirstOrDefault();
                                if (followedNotification != null)
                                {
                                    db.tblNotifications.Remove(followedNotification);
                                }
                            }
                            else
                            {
                                // Any other IsFollow value is written to both IsFollow and
                                // IsFriend, with a new UpdatedDate. ProtectMyPosts is not
                                // consulted on this path.
                                existingFollow.IsFollow = request.IsFollow;
                                existingFollow.IsFriend = request.IsFollow;
                                existingFollow.UpdatedDate = currDT;
                            }
                            #endregion
                            data.isSuccess = true;
                            // The delete or flag update and all notification removals go out in
                            // one SaveChanges and are committed together.
                            db.SaveChanges();
                            transaction.Commit();
                        }
                        return data;
                    }
                    catch (System.Exception ex)
                    {
                        // Uncommitted changes are undone before the exception is logged with the
                        // request and rethrown to the caller.
                        transaction.Rollback();
                        ExtensionMethods.ErrorLog(ex.Message, "UserProfileRepository.cs", "saveFeed", request);
                        throw ex;
                    }
                }
            }
        }
        /// <summary>
        /// Follows a list of users for FollowByUserId with the same per-target rules as
        /// followFriend. New follow rows, push models and notification rows are collected in memory
        /// and written in one batch. Targets the user already follows, or that have no settings
        /// row, are skipped silently, and there is no unfollow path here.
        /// </summary>
        public CommonCommentResponse followMultipleFriend(RequestFollowMultiple request)
        {
            CommonCommentResponse data = new CommonCommentResponse();
            using (GalnoVoContext db = new GalnoVoContext())
            {
                using (var transaction = db.Database.BeginTransaction())
                {
                    try
                    {
                        List<tblNotification> NotificationList = new List<tblNotification>();
                        List<PushNotificationModel> PushGcmList = new List<PushNotificationModel>();
                        List<tblFollow> FollowerList = new List<tblFollow>();
                        // request.CreatedDate becomes the timestamp for every row and payload in
                        // the batch. Only an unset value, DateTime.MinValue, falls back to the
                        // current UTC time.
                        var currDT = request.CreatedDate;
                        if (currDT == DateTime.MinValue)
                        {
                            currDT = DateTime.UtcNow;
                        }
                        // The sender is read once, straight from tblUsers rather than through
                        // GetUser, and reused for every target in the list.
                        var currentSender = db.tblUsers.FirstOrDefault(x => x.UserId == request.FollowByUserId);
                        foreach (var item in request.UserList)
                        {
                            // Two reads run per target inside the loop. A list of 20 targets costs
                            // 40 queries before the batch write, plus a GetUser call and an unread
                            // count for each target that gets a notification.
                            var existingFollow = db.tblFollows.Where(x => x.FollowByUserId == request.FollowByUserId && x.UserId == item.UserId).FirstOrDefault();
                            var followerRequestGroup = db.tblSettings.Where(x => x.UserId == item.UserId).FirstOrDefault();

                            // Both conditions must hold for a target to be processed. A missing
                            // settings row or an existing follow row, in either state, leaves
                            // isSuccess untouched for that target.
                            if (existingFollow == null && followerRequestGroup != null)// Request to follow
                            {
                                if (followerRequestGroup.FollowerRequestGroupId == Convert.ToInt32(FollowerRequestGroupType.EveryBody))
                                {
                                    var requestFollow = new tblFollow()
                                    {
                                        IsDeleted = false,
                                        UserId = item.UserId,
                                        FollowByUserId = request.FollowByUserId,
                                        IsFollow = !followerRequestGroup.ProtectMyPosts.Value,
                                        IsFriend = !followerRequestGroup.ProtectMyPosts.Value,
                                        CreatedDate = currDT,
                                        UpdatedDate = currDT,
                                        IsNotificationsOn = false,
                                    };
                                    FollowerList.Add(requestFollow);
                                    // isSuccess is overwritten by every target that reaches the
                                    // group check, so it ends up reflecting the last such target.
                                    // Example: A with EveryBody, then B with another group, ends
                                    // with isSuccess false, although A's follow row is still saved
                                    // below.
                                    data.isSuccess = true;
                                    var currentReceiver = new CommonMethods().GetUser(item.UserId, 0);

                                    if (currentReceiver != null && currentReceiver.UserId > 0 && currentSender != null && currentSender.UserId > 0 && currentReceiver.FollowerRequestGroupId == (int)FollowRequestNotificationSetting.Everyone)
                                    {
                                        // The unread count is read per receiver before any of this
                                        // batch's notifications are inserted. A receiver listed
                                        // twice would not see the first one counted.
                                        var count = db.tblNotifications.Where(x => x.UserId == currentReceiver.UserId && x.isRead == false).Count();
                                        FollowFriendNotification obj = new FollowFriendNotification();
                                        var uniqCode = CommonFunction.RandomString(10);

                                        #region Push Notification

                                        if (followerRequestGroup.ProtectMyPosts.Value)
                                        {
                                            obj.badge = count;
                                            obj.alert = currentSender.UserName + " Would like to follow you.";
                                            obj.pushType = Convert.ToInt32(PushNotificationType.PR);
                                            obj.ReceiverId = currentReceiver.UserId;
                                            obj.UniqueKey = uniqCode;
                                            obj.UserName = currentSender.UserName;
                                            obj.UserType = (int)currentSender.UserType;
                                            obj.UserId = currentSender.UserId;
                                            obj.ProfileImage = currentSender.ProfileImage;
                                            obj.CreatedDate = currDT;

                                            PushNotificationModel model = new PushNotificationModel();
                                            NotificationJsonResponse<PushTypeOne> notificationResponse = new NotificationJsonResponse<PushTypeOne>();
                                            var body = Newtonsoft.Json.JsonConvert.DeserializeObject<PushTypeOne>(Newtonsoft.Json.JsonConvert.SerializeObject(obj));
                                            notificationResponse.aps = body;
                                            model.message = Newtonsoft.Json.JsonConvert.SerializeObject(notificationResponse);
                                            obj.alert = "Would like to follow you.";
                                            model.deviceKey = currentReceiver.DeviceToken;
                                            model.deviceType = currentReceiver.DeviceType;
                                            // The model is only queued here; all queued pushes are
                                            // sent together after the loop.
                                            PushGcmList.Add(model);

                                        }
                                        else
                                        {
                                            obj.badge = count;
                                            obj.alert = currentSender.UserName + " has started following you.";
                                            obj.pushType = Convert.ToInt32(PushNotificationType.FF);
                                            obj.ReceiverId = currentReceiver.UserId;
                                            obj.UniqueKey = uniqCode;
                                            obj.UserName = currentSender.UserName;
                                            obj.UserType = (int)currentSender.UserType;
                                            obj.UserId = currentSender.UserId;
                                            obj.ProfileImage = currentSender.ProfileImage;
                                            obj.CreatedDate = currDT;

                                            PushNotificationModel model = new PushNotificationModel();
                                            NotificationJsonResponse<PushTypeOne> notificationResponse = new NotificationJsonResponse<PushTypeOne>();
                                            var body = Newtonsoft.Json.JsonConvert.DeserializeObject<PushTypeOne>(Newtonsoft.Json.JsonConvert.SerializeObject(obj));
                                            notificationResponse.aps = body;
                                            model.message = Newtonsoft.Json.JsonConvert.SerializeObject(notificationResponse);
                                            obj.alert = "Started following you.";
                                            model.deviceKey = currentReceiver.DeviceToken;
                                            model.deviceType = currentReceiver.DeviceType;
                                            PushGcmList.Add(model);
                                        }
                                        #endregion

                                        #region Save Notification
                                        tblNotification notification = new tblNotification();
                                        notification.NotificationJson = Newtonsoft.Json.JsonConvert.SerializeObject(obj);
                                        notification.UserId = item.UserId;
                                        notification.senderId = request.FollowByUserId;
                                        notification.NotificationType = obj.pushType;
                                        notification.isRead = false;
                                        notification.IsDeleted = false;
                                        notification.CreatedDate = currDT;
                                        notification.UniqueId = uniqCode;
                                        NotificationList.Add(notification);

                                        #endregion
                                    }
                                }
                                else
                                    data.isSuccess = false;
                            }
                        }
                        // Nothing is saved or committed unless at least one new follow row was
                        // built. If every target was skipped or refused, the method returns data
                        // and the transaction is discarded on dispose. Otherwise the queued pushes
                        // go out first, then follows and notifications are saved together.
                        if (FollowerList != null && FollowerList.Count > 0)
                        {
                            db.tblFollows.AddRange(FollowerList);
                            if (PushGcmList.Count > 0) new PushNotificationRepository().sendPushNotification(PushGcmList);
                            db.tblNotifications.AddRange(NotificationList);
                            db.SaveChanges();
                            transaction.Commit();
                        }
                        return data;
                    }
                    catch (System.Exception ex)
                    {
                        transaction.Rollback();
                        ExtensionMethods.ErrorLog(ex.Message, "UserProfileRepository.cs", "saveFeed", request);
                        throw ex;
                    }
                }
            }
        }
        /// <summary>
        /// Returns one profile row from a stored procedure chosen by whether viewer and owner are
        /// the same user. Three XML string columns are then converted into id lists. Errors are
        /// logged and rethrown.
        /// </summary>
        public ResponseUserProfileModel getUserProfileDetail(RequestUserProfileDetail request)
        {
            ResponseUserProfileModel data = new ResponseUserProfileModel();
            using (GalnoVoContext db = new GalnoVoContext())
            {
                try
                {
                    {
                        // The self view runs usp_GetUserProfileSelf with only @userId. Viewing
                        // someone else runs usp_GetUserProfileOther with both the profile id and
                        // the viewer id.
                        if (request.UserId == request.SenderUserId)
                        {
                            data = db.Database.SqlQuery<ResponseUserProfileModel>("EXEC usp_GetUserProfileSelf @userId", new SqlParameter("@userId", request.UserId)).FirstOrDefault();
                        }
                        else
                        {
                            data = db.Database.SqlQuery<ResponseUserProfileModel>("EXEC usp_GetUserProfileOther @userId,@senderUserId", new SqlParameter("@userId", request.UserId), new SqlParameter("@senderUserId", request.SenderUserId)).FirstOrDefault();
                        }
                        // The procedure is expected to return a row, since data is used right
                        // after FirstOrDefault. Failures in this block reach the catch and are
                        // rethrown.
                        if (!string.IsNullOrEmpty(data.Interests))
                        {
                            // The expected shape is an Interests root whose InterestId children
                            // each wrap another InterestId holding the number. For example,
                            // <Interests><InterestId><InterestId>4</InterestId></InterestId><InterestId><InterestId>9</InterestId></InterestId></Interests>
                            // gives ids 4 and 9. A non-numeric value makes Convert.ToInt32 throw
                            // into the catch.
                            var InterestList = XDocument.Parse(data.Interests).Element("Interests").Elements("InterestId").Select(x =>
                            {
                                return new RequestCommonList()
                                {
                                    Id = Convert.ToInt32(x.Element("InterestId").Value)
                                };
                            }).ToList();
                            // The list is assigned and the raw XML blanked only when at least one
                            // id was parsed. A root with no entries leaves the string exactly as
                            // the procedure returned it.
                            if (InterestList != null && InterestList.Count > 0)
                            {
                                data.interests = InterestList;
                                data.Interests = string.Empty;
                            }
                        }
                        // Departments use the same nested shape, with DepartmentId elements inside
                        // a Departments root.
                        if (!string.IsNullOrEmpty(data.Departments))
                        {
                            var departments = XDocument.Parse(data.Departments).Element("Departments").Elements("DepartmentId").Select(x =>
                            {
                                return new RequestCommonList()
                                {
                                    Id = Convert.ToInt32(x.Element("DepartmentId").Value)
                                };
                            }).ToList();
                            if (departments != null && departments.Count > 0)
                            {
                                data.departments = departments;
                                data.Departments = string.Empty;
                            }
                        }
                        // Here each CategoryId element wraps another CategoryId. The private
                        // Categories and CategoriesV2 helpers instead read a PostCategoryId child,
                        // so the two paths need differently shaped XML.
                        if (!string.IsNullOrEmpty(data.Categories))
                        {
                            var categories = XDocument.Parse(data.Categories).Element("Categories").Elements("CategoryId").Select(x =>
                            {
                                return new RequestCommonList()
                                {
                                    Id = Convert.ToInt32(x.Element("CategoryId").Value)
                                };
                            }).ToList();
                            if (categories != null && categories.Count > 0)
                            {
                                data.categories = categories;
                                data.Categories = string.Empty;
                            }
                        }
                    }
                    return data;
                }
                catch (System.Exception ex)
                {
                    ExtensionMethods.ErrorLog(ex.Message, "UserProfileRepository.cs", "getUserProfileDetail", request);
                    throw ex;
                }
            }
        }
        #endregion

        #region Get User Feed By User Id
        /// <summary>
        /// Pages through a user's posts with AppConstant.PageSize rows per page. The projection
        /// replaces the Categories and Departments XML strings with parsed lists and clears the
        /// strings. Errors are logged and rethrown.
        /// </summary>
        public List<UserFeedsByUserIdResponse> getUserFeedsByUserId(RequestUserFeedsByUserId request)
        {
            List<UserFeedsByUserIdResponse> data = new List<UserFeedsByUserIdResponse>();
            using (GalnoVoContext db = new GalnoVoContext())
            {
                try
                {
                    var pageSize = AppConstant.PageSize;
                    // Page numbers are 1-based for the procedures; a 0 from the client is treated
                    // as page 1.
                    if (request.PageNo == 0)
                    {
                        request.PageNo = 1;
                    }
                    if (request.SenderUserId == request.UserId)
                    {
                        // SqlQuery yields an enumerable that is materialized as it is read, so the
                        // Select runs in memory. That is why the private Categories and
                        // Departments helpers can be called inside the projection. isSavedFromChat
                        // is copied only in this self branch.
                        data = db.Database.SqlQuery<UserFeedsByUserIdResponse>("EXEC usp_GetUserFeedsByUserIdSelf @userId,@SearchText,@isSaved,@pageSize,@pageNo", new SqlParameter("@userId", request.UserId), new SqlParameter("@SearchText", request.SearchText), new SqlParameter("@isSaved", request.IsSaved), new SqlParameter("@pageSize", pageSize), new SqlParameter("@pageNo", request.PageNo)).Select(
                                        x => new UserFeedsByUserIdResponse()
                                        {
                                            AttachmentId = x.AttachmentId,
                                            AttachmentType = x.AttachmentType,
                                            AttachmentUrl = x.AttachmentUrl,
                                            IsPrivate = x.IsPrivate,
                                            Url = x.Url,
                                            IsDraft = x.IsDraft,
                                            Category = Categories(x.Categories),
                                            Categories = string.Empty,
                                            DepartmentList = Departments(x.Departments),
                                            Departments = string.Empty,
                                            PostMessage = x.PostMessage,
                                            PostTitle = x.PostTitle,
                                            UserName = x.UserName,
                                            UserPostId = x.UserPostId,
                                            UserId = x.UserId,
                                            LikeCount = x.LikeCount,
                                            ViewCount = x.ViewCount,
                                            CommentCount = x.CommentCount,
                                            isSavedFromChat = x.isSavedFromChat
                                        }).ToList();
                    }
                    else
                    {
                        // The other-user branch also passes @SenderId. It does not copy
                        // isSavedFromChat, so that property keeps its default when the viewer is
                        // not the owner.
                        data = db.Database.SqlQuery<UserFeedsByUserIdResponse>("EXEC usp_GetUserFeedsByUserIdOther @userId,@SenderId,@SearchText,@isSaved,@pageSize,@pageNo", new SqlParameter("@userId", request.UserId), new SqlParameter("@SenderId", request.SenderUserId), new SqlParameter("@SearchText", request.SearchText), new SqlParameter("@isSaved", request.IsSaved), new SqlParameter("@pageSize", pageSize), new SqlParameter("@pageNo", request.PageNo)).Select(
                                       x => new UserFeedsByUserIdResponse()
                                       {
                                           AttachmentId = x.AttachmentId,
                                           AttachmentType = x.AttachmentType,
                                           AttachmentUrl = x.AttachmentUrl,
                                           IsPrivate = x.IsPrivate,
                                           Url = x.Url,
                                           IsDraft = x.IsDraft,
                                           Category = Categories(x.Categories),
                                           Categories = string.Empty,
                                           DepartmentList = Departments(x.Departments),
                                           Departments = string.Empty,
                                           PostMessage = x.PostMessage,
                                           PostTitle = x.PostTitle,
                                           UserName = x.UserName,
                                           UserPostId = x.UserPostId,
                                           UserId = x.UserId,
                                           LikeCount = x.LikeCount,
                                           ViewCount = x.ViewCount,
                                           CommentCount = x.CommentCount,
                                       }).ToList();
                    }

                    return data;
                }
                catch (System.Exception ex)
                {
                    ExtensionMethods.ErrorLog(ex.Message, "UserProfileRepository.cs", "getUserFeedsByUserId", request);
                    throw ex;
                }
            }
        }

        #region Get User Feed By User Id V2

        /// <summary>
        /// Get user post detail V2
        /// </summary>
        public RootEventObject getUserFeedsByUserIdV2(RequestUserFeedsByUserId req)
        {
            // Version two fills a RootEventObject with richer Feed items: comments, tagged users,
            // categories, departments and per-post files. Unlike version one, exceptions are
            // logged and swallowed. If a failure happens before the final assignments, the caller
            // receives a RootEventObject with userId and feeds unset instead of an exception.
            if (req.PageNo == 0)
            {
                req.PageNo = 1;
            }

            // The id stored in rooteventobject.userId is the profile being viewed, req.UserId, not
            // the viewer in SenderUserId.
            long CurrentUserId = req.UserId;
            var pageSize = AppConstant.PageSize;

            RootEventObject rooteventobject = new RootEventObject();
            List<UserFeedViewModel> _Model = new List<UserFeedViewModel>();

            try
            {
                using (GalnoVoContext db = new GalnoVoContext())
                {

                    if (req.SenderUserId == req.UserId)
                    {
                        _Model = db.Database.SqlQuery<UserFeedViewModel>("EXEC usp_GetUserFeedsByUserIdSelfV2 @userId,@SearchText,@isSaved,@pageSize,@pageNo", new SqlParameter("@userId", req.UserId), new SqlParameter("@SearchText", req.SearchText), new SqlParameter("@isSaved", req.IsSaved), new SqlParameter("@pageSize", pageSize), new SqlParameter("@pageNo", req.PageNo)).ToList();
                    }
                    else
                    {
                        _Model = db.Database.SqlQuery<UserFeedViewModel>("EXEC usp_GetUserFeedsByUserIdOtherV2 @userId,@SenderId,@SearchText,@isSaved,@pageSize,@pageNo", new SqlParameter("@userId", req.UserId), new SqlParameter("@SenderId", req.SenderUserId), new SqlParameter("@SearchText", req.SearchText), new SqlParameter("@isSaved", req.IsSaved), new SqlParameter("@pageSize", pageSize), new SqlParameter("@pageNo", req.PageNo)).ToList();
                    }

                    List<tblUserPostAttachment> _ModelAttachment = new List<tblUserPostAttachment>();

                    // The page's post ids are joined into a comma-separated string. Posts 12, 15
                    // and 20 give "12,15,20", which becomes one IN (...) query for every
                    // attachment on the page. The values come from the long UserPostId column of
                    // the procedure's rows.
                    var postIds = "";

                    foreach (var row in _Model)
                    {
                        if (postIds == "")
                        { postIds = row.UserPostId.ToString(); }
                        else
                        { postIds = postIds + "," + row.UserPostId.ToString(); }
                    }

                    // An empty page leaves the string empty and skips the attachment query, which
                    // would otherwise be sent as "IN ()" and fail as SQL syntax.
                    if (postIds != "")
                    {
                        string sqlQuery = "select * from tblUserPostAttachment where UserPostId IN (" + postIds + ")";
                        _ModelAttachment = db.Database.SqlQuery<tblUserPostAttachment>(sqlQuery).ToList();
                    }

                    List<Feed> Feed = new List<Feed>();

                    foreach (var m in _Model)
                    {

                        Feed objfeed = new Feed();
                        objfeed.IsFollowing = m.IsFollowing;
                        objfeed.UserPostId = m.UserPostId;
                        objfeed.UserId = m.UserId;
                        // Text columns read with ?? turn null into an empty string for the client.
                        // Url and the numeric and date columns pass through unchanged.
                        objfeed.PostTitle = m.PostTitle ?? "";
                        objfeed.PostMessage = m.PostMessage ?? "";
                        objfeed.FileType = m.FileType;
                        objfeed.mylikeStatus = m.mylikeStatus;
                        objfeed.mySaveStatus = m.mySaveStatus;
                        objfeed.LikeCount = m.LikeCount;
                        objfeed.CommentCount = m.CommentCount;
                        objfeed.ReportedCount = m.ReportedCount;
                        objfeed.ViewCount = m.ViewCount;
                        objfeed.FirstName = m.FirstName ?? "";
                        objfeed.LastName = m.LastName ?? "";
                        objfeed.UserType = m.UserType;
                        objfeed.Url = m.Url;
                        objfeed.ProfileImage = m.ProfileImage ?? "";
                        objfeed.City = m.City ?? "";
                        objfeed.State = m.State ?? "";
                        objfeed.Country = m.Country ?? "";
                        objfeed.ZipCode = m.ZipCode ?? "";
                        objfeed.UserName = m.UserName ?? "";
                        objfeed.attachment = m.attachment ?? "";
                        objfeed.updateddate = m.UpdatedDate;
                        objfeed.DepartmentId = m.DepartmentId;
                        objfeed.IsPublish = m.IsPublish;
                        // IsPrivate is set to false for every feed item, whatever the procedure
                        // returned.
                        objfeed.IsPrivate = false;
                        objfeed.IsNotificationsOn = m.IsNotificationsOn;
                        // Each of these XML columns is parsed by a helper at the end of the class.
                        // A malformed fragment or a bad date in any row throws and ends the whole
                        // call in the catch below.
                        objfeed.mappedCategory = CategoriesV2(m.Categories);
                        objfeed.feedcommentList = Comments(m.comment);
                        objfeed.taggedTo = TaggedUsers(m.taggeduser);
                        objfeed.DepartmentList = Departments(m.Departments);
                        objfeed.isSavedFromChat = m.isSavedFromChat;
                        objfeed.videoDuration = m.videoDuration;

                        // Attachments are matched to posts in memory by UserPostId. A post with no
                        // attachments keeps Files unset rather than getting an empty list.
                        // Nullable type, duration and size fields become 0 through
                        // GetValueOrDefault.
                        if (_ModelAttachment != null && _ModelAttachment.Count > 0)
                        {
                            List<PostFile> lstPost = new List<PostFile>();
                            foreach (var post in _ModelAttachment.Where(x => x.UserPostId == objfeed.UserPostId))
                            {
                                PostFile PFile = new PostFile();
                                PFile.FileType = post.AttachmentType.GetValueOrDefault();
                                PFile.videoDuration = post.AttachmentDuration.GetValueOrDefault();
                                PFile.FileHeight = post.AttachmentFileHeight.GetValueOrDefault();
                                PFile.FileWidth = post.AttachmentFileWidth.GetValueOrDefault();
                                PFile.FileUrl = post.AttachmentUrl;

                                lstPost.Add(PFile);
                            }

                            if (lstPost.Count > 0)
                                objfeed.Files = lstPost;
                        }
                        Feed.Add(objfeed);
                    }
                    rooteventobject.userId = CurrentUserId;
                    rooteventobject.feeds = Feed;
                }

            }
            catch (System.Exception ex)
            {
                // The exception is only logged here and not rethrown, so rooteventobject is
                // returned in whatever state it reached.
                ExtensionMethods.ErrorLog(ex.Message, "UserPostCommentRepository.cs", "DiscoverPostUsersListV2", req);
            }
            return rooteventobject;
        }


        #endregion


        /// <summary>
        /// Reads the owner's feed through usp_GetUserFeedsByUserId with no viewer branch. Each
        /// row's Files is filled by getPostFiles, which opens another context and runs one query
        /// per row, so a page of 10 posts costs 11 database round trips.
        /// </summary>
        public List<UserFeedsByUserIdResponse> getUserFeedsForChat(RequestUserFeedsByUserId request)
        {
            List<UserFeedsByUserIdResponse> data = new List<UserFeedsByUserIdResponse>();
            using (GalnoVoContext db = new GalnoVoContext())
            {
                try
                {
                    var pageSize = AppConstant.PageSize;
                    if (request.PageNo == 0)
                    {
                        request.PageNo = 1;
                    }

                    return db.Database.SqlQuery<UserFeedsByUserIdResponse>("EXEC usp_GetUserFeedsByUserId @userId,@SearchText,@isSaved,@pageSize,@pageNo", new SqlParameter("@userId", request.UserId), new SqlParameter("@SearchText", request.SearchText), new SqlParameter("@isSaved", request.IsSaved), new SqlParameter("@pageSize", pageSize), new SqlParameter("@pageNo", request.PageNo)).Select(
                                        x => new UserFeedsByUserIdResponse()
                                        {
                                            AttachmentId = x.AttachmentId,
                                            AttachmentType = x.AttachmentType,
                                            AttachmentUrl = x.AttachmentUrl,
                                            IsPrivate = x.IsPrivate,
                                            Url = x.Url,
                                            IsDraft = x.IsDraft,
                                            Category = Categories(x.Categories),
                                            Categories = string.Empty,
                                            DepartmentList = Departments(x.Departments),
                                            Departments = string.Empty,
                                            PostMessage = x.PostMessage,
                                            PostTitle = x.PostTitle,
                                            UserName = x.UserName,
                                            UserPostId = x.UserPostId,
                                            UserId = x.UserId,
                                            LikeCount = x.LikeCount,
                                            ViewCount = x.ViewCount,
                                            CommentCount = x.CommentCount,
                                            Files = getPostFiles(x.UserPostId),
                                        }).ToList();
                }
                catch (System.Exception ex)
                {
                    ExtensionMethods.ErrorLog(ex.Message, "UserProfileRepository.cs", "getUserFeedsByUserId", request);
                    throw ex;
                }
            }
        }
        /// <summary>
        /// Loads the attachments of one post and maps them to PostFile, with nullable numbers
        /// defaulted to 0.
        /// </summary>
        public List<PostFile> getPostFiles(long userPostId)
        {
            try
            {
                List<PostFile> lstPostFiles = new List<PostFile>();
                using (GalnoVoContext db = new GalnoVoContext())
                {
                    // The SqlParameter is named "id" without the @ prefix; SqlClient binds it to
                    // @id in the command text.
                    var attachments = db.Database.SqlQuery<tblUserPostAttachment>("select * from tblUserPostAttachment where UserPostId=@id", new System.Data.SqlClient.SqlParameter("id", userPostId)).ToList();
                    if (attachments != null)
                    {
                        foreach (var attachment in attachments)
                        {
                            PostFile postFile = new PostFile();
                            postFile.FileType = attachment.AttachmentType.GetValueOrDefault();
                            postFile.videoDuration = attachment.AttachmentDuration.GetValueOrDefault();
                            postFile.FileHeight = attachment.AttachmentFileHeight.GetValueOrDefault();
                            postFile.FileWidth = attachment.AttachmentFileWidth.GetValueOrDefault();
                            postFile.FileUrl = attachment.AttachmentUrl;
                            lstPostFiles.Add(postFile);
                        }
                    }
                    return lstPostFiles;
                }
            }
            catch (Exception)
            {
                // Any exception yields an empty list, so to the caller a failed read looks the
                // same as a post without attachments.
                return new List<PostFile>();
            }
        }
        #endregion

        #region Followers,Followig
        /// <summary>
        /// Lists the users who follow request.UserId, a page at a time, parsing each row's
        /// department XML. Errors are logged and rethrown.
        /// </summary>
        public List<ResponseFollowingUsers> getUserFollowersList(RequestFollowers request)
        {
            List<ResponseFollowingUsers> data = new List<ResponseFollowingUsers>();
            using (GalnoVoContext db = new GalnoVoContext())
            {
                try
                {
                    var pageSize = AppConstant.PageSize;
                    if (request.pageNo == 0)
                    {
                        request.pageNo = 1;
                    }
                    // The Other procedure runs only when SenderId is positive and differs from
                    // UserId. With UserId 7, SenderId 3 chooses Other, while SenderId 0 or 7
                    // chooses Self.
                    if (request.SenderId > 0 && request.UserId != request.SenderId)
                    {
                        data = db.Database.SqlQuery<ResponseFollowingUsers>("EXEC usp_GetFollowersListOther @userId,@senderId,@searchText,@pageSize,@pageNo", new SqlParameter("@userId", request.UserId), new SqlParameter("@senderId", request.SenderId), new SqlParameter("@searchText", request.searchText), new SqlParameter("@pageSize", pageSize), new SqlParameter("@pageNo", request.pageNo)).ToList();
                    }
                    else
                    {
                        data = db.Database.SqlQuery<ResponseFollowingUsers>("EXEC usp_GetFollowersListSelf @userId,@searchText,@pageSize,@pageNo", new SqlParameter("@userId", request.UserId), new SqlParameter("@searchText", request.searchText), new SqlParameter("@pageSize", pageSize), new SqlParameter("@pageNo", request.pageNo)).ToList();
                    }

                    foreach (var item in data)
                    {
                        // Each row's Departments XML, shaped like the profile's, becomes
                        // DepartmentList. The string is blanked only when at least one id was
                        // parsed.
                        if (!string.IsNullOrEmpty(item.Departments))
                        {
                            var dpt = XDocument.Parse(item.Departments).Element("Departments").Elements("DepartmentId").Select(x => new DepartmentList()
                            {
                                DepartmentId = Convert.ToInt32(x.Element("DepartmentId").Value),

                            }).ToList();
                            if (dpt != null && dpt.Count > 0)
                            {
                                item.DepartmentList = dpt;
                                item.Departments = string.Empty;
                            }
                        }
                    }
                    return data;
                }
                catch (System.Exception ex)
                {
                    ExtensionMethods.ErrorLog(ex.Message, "UserProfileRepository.cs", "getUserFollowersList", request);
                    throw ex;
                }
            }
        }
        /// <summary>
        /// Lists the users that request.UserId follows, using the same Self/Other choice and
        /// department parsing as getUserFollowersList.
        /// </summary>
        public List<ResponseFollowingUsers> getUserFollowingList(RequestFollowers request)
        {
            List<ResponseFollowingUsers> data = new List<ResponseFollowingUsers>();
            using (GalnoVoContext db = new GalnoVoContext())
            {
                try
                {
                    var pageSize = AppConstant.PageSize;
                    if (request.pageNo == 0)
                    {
                        request.pageNo = 1;
                    }
                    // SenderId 0 or equal to UserId chooses the Self procedure, mirroring the
                    // follower list.
                    if (request.SenderId > 0 && request.UserId != request.SenderId)
                    {
                        data = db.Database.SqlQuery<ResponseFollowingUsers>("EXEC usp_GetFollowingListOther @userId,@senderId,@searchText,@pageSize,@pageNo", new SqlParameter("@userId", request.UserId), new SqlParameter("@senderId", request.SenderId), new SqlParameter("@searchText", request.searchText), new SqlParameter("@pageSize", pageSize), new SqlParameter("@pageNo", request.pageNo)).ToList();
                    }
                    else
                    {
                        data = db.Database.SqlQuery<ResponseFollowingUsers>("EXEC usp_GetFollowingListSelf @userId,@searchText,@pageSize,@pageNo", new SqlParameter("@userId", request.UserId), new SqlParameter("@searchText", request.searchText), new SqlParameter("@pageSize", pageSize), new SqlParameter("@pageNo", request.pageNo)).ToList();
                    }
                    foreach (var item in data)
                    {
                        if (!string.IsNullOrEmpty(item.Departments))
                        {
                            var dpt = XDocument.Parse(item.Departments).Element("Departments").Elements("DepartmentId").Select(x => new DepartmentList()
                            {
                                DepartmentId = Convert.ToInt32(x.Element("DepartmentId").Value),

                            }).ToList();
                            if (dpt != null && dpt.Count > 0)
                            {
                                item.DepartmentList = dpt;
                                item.Departments = string.Empty;
                            }
                        }
                    }
                    return data;
                }
                catch (System.Exception ex)
                {
                    ExtensionMethods.ErrorLog(ex.Message, "UserProfileRepository.cs", "getUserFollowersList", request);
                    throw ex;
                }
            }
        }
        #endregion

        #region Update UserProfile
        /// <summary>
        /// Updates a user's profile inside a transaction and returns isSuccess true only after a
        /// commit. Errors are logged and not rethrown. When no user matches request.UserId nothing
        /// is written and isSuccess stays at its default. The old profile image is handled after
        /// the transaction, in a second context.
        /// </summary>
        public CommonCommentResponse updateUserProfile(ResponseUserProfileModel request)
        {
            CommonCommentResponse data = new CommonCommentResponse();
            bool isUpdateProfileImage = false;
            string oldProfileImage = string.Empty;

            using (GalnoVoContext db = new GalnoVoContext())
            {
                using (var transaction = db.Database.BeginTransaction())
                {
                    try
                    {
                        RespCordinates MyAddressCordinates = new RespCordinates();
                        // The coordinate lookup has its own try block, so a lookup failure never
                        // aborts the update. In that case MyAddressCordinates stays the freshly
                        // created object, not null, and its unset values are written. The "0.0"
                        // branch runs only when GetCordinates itself returns null.
                        try
                        {
                            //Google service for coordinates--
                            string myAddress = request.City + "," + request.State + "," + request.Country + "," + request.ZipCode;
                            MyAddressCordinates = new CommonMethods().GetCordinates(myAddress, 0);
                        }
                        catch (System.Exception) { }

                        var currDT = DateTime.UtcNow;
                        var user = db.tblUsers.Where(x => x.UserId == request.UserId).FirstOrDefault();
                        if (user != null)
                        {
                            // First and last names change only when non-empty. UserName becomes
                            // "First Last" when both are given and just First when only the first
                            // is given. With only a last name, LastName changes but UserName keeps
                            // its old value.
                            if (!string.IsNullOrEmpty(request.FirstName))
                            {
                                user.FirstName = request.FirstName;
                            }
                            if (!string.IsNullOrEmpty(request.LastName))
                            {
                                user.LastName = request.LastName;
                            }
                            if (!string.IsNullOrEmpty(request.FirstName) && !string.IsNullOrEmpty(request.LastName))
                            {
                                user.UserName = request.FirstName + " " + request.LastName;
                            }
                            else if (!string.IsNullOrEmpty(request.FirstName))
                            {
                                user.UserName = request.FirstName;
                            }
                            // City, zip code, state, country and phone are copied unconditionally,
                            // so a null or empty value in the request clears the stored one.
                            user.City = request.City;
                            user.ZipCode = request.ZipCode;
                            user.State = request.State;
                            user.Country = request.Country;
                            user.PhoneNumber = request.PhoneNumber;
                            if (MyAddressCordinates != null)
                            {
                                user.latitude = Convert.ToString(MyAddressCordinates.latitude);
                                user.longitude = Convert.ToString(MyAddressCordinates.longitude);
                            }
                            else
                            {
                                //Server Down condition--
                                user.latitude = "0.0";
                                user.longitude = "0.0";
                            }
                            // The previous image path is remembered before it is overwritten, so
                            // usp_UpdateProfileImage can receive it once the transaction is done.
                            if (!string.IsNullOrEmpty(request.ProfileImage))
                            {
                                isUpdateProfileImage = true;
                                oldProfileImage = user.ProfileImage;
                                user.ProfileImage = request.ProfileImage;
                            }
                            // Interests are replaced wholesale only when the request carries at
                            // least one. A null or empty list leaves the existing rows alone.
                            // Removal and insertion are saved in the same SaveChanges.
                            if (request.interests != null && request.interests.Count > 0)
                            {
                                var getInterestList = db.tblUserInterests.Where(x => x.UserId == request.UserId).ToList();
                                if (getInterestList != null && getInterestList.Count() > 0)
                                {
                                    db.tblUserInterests.RemoveRange(getInterestList);
                                }
                                var InterestList = new List<tblUserInterest>();
                                foreach (var item in request.interests)
                                {
                                    InterestList.Add(new tblUserInterest()
                                    {
                                        InterestId = item.Id,
                                        UserId = request.UserId,
                                        CreatedDate = DateTime.UtcNow,
                                        IsDeleted = false,
                                        UpdatedDate = DateTime.UtcNow,
                                    });
                                }
                                if (InterestList != null && InterestList.Count > 0)
                                {
                                    db.tblUserInterests.AddRange(InterestList);
                                }
                            }
                            // Categories follow the same replace-all rule, but the new rows set
                            // only CategoryId and UserId.
                            if (request.categories != null && request.categories.Count > 0)
                            {
                                var categoryList = db.tblUserCategories.Where(x => x.UserId == request.UserId).ToList();
                                if (categoryList != null && categoryList.Count() > 0)
                                {
                                    db.tblUserCategories.RemoveRange(categoryList);
                                }
                                var cateList = new List<tblUserCategory>();
                                foreach (var item in request.categories)
                                {
                                    cateList.Add(new tblUserCategory()
                                    {
                                        CategoryId = item.Id,
                                        UserId = request.UserId,
                                    });
                                }
                                if (cateList != null && cateList.Count > 0)
                                {
                                    db.tblUserCategories.AddRange(cateList);
                                }
                            }
                            // The switch uses the UserType already stored on the user, not a value
                            // from the request. Only Doctor accounts take speciality, website,
                            // philosophy, bio, education and departments; for any other type those
                            // request fields are ignored.
                            switch (user.UserType)
                            {
                                case (int)UserType.Doctor:
                                    {
                                        user.Speciality = request.Speciality;
                                        user.OtherSpeciality = request.OtherSpeciality;
                                        user.Website = request.Website;
                                        user.Philosophy = request.Philosophy;
                                        user.Bio = request.Bio;
                                        user.Education = request.Education;
                                        if (request.departments != null && request.departments.Count > 0)
                                        {
                                            var departmentList = db.tblUserDepartments.Where(x => x.UserId == request.UserId).ToList();
                                            if (departmentList != null && departmentList.Count() > 0)
                                            {
                                                db.tblUserDepartments.RemoveRange(departmentList);
                                            }
                                            var departList = new List<tblUserDepartment>();
                                            foreach (var item in request.departments)
                                            {
                                                departList.Add(new tblUserDepartment()
                                                {
                                                    UserId = request.UserId,
                                                    DepartmentId = item.Id,
                                                    IsDeleted = false,
                                                    CreatedDate = currDT,
                                                    UpdatedDate = currDT,
                                                });
                                            }
                                            if (departList != null && departList.Count > 0)
                                            {
                                                db.tblUserDepartments.AddRange(departList);
                                            }
                                        }
                                    }
                                    break;
                            }
                            // All field changes and list replacements are written in this single
                            // SaveChanges and committed together.
                            db.SaveChanges();
                            transaction.Commit();
                            data.isSuccess = true;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // The rollback undoes the whole update. The error is logged but not
                        // rethrown, so callers must check isSuccess.
                        transaction.Rollback();
                        ExtensionMethods.ErrorLog(ex.Message, "UserProfileRepository.cs", "updateUserProfile", request);
                    }
                }
            }
            // This runs after the update's context is disposed, in a new context, and passes the
            // old image path to usp_UpdateProfileImage. isUpdateProfileImage is set before
            // SaveChanges, so the call happens whenever a new image was supplied for an existing
            // user. A failure here is only logged.
            if (isUpdateProfileImage)
            {
                try
                {
                    using (GalnoVoContext db = new GalnoVoContext())
                    {
                        db.usp_UpdateProfileImage(request.UserId, oldProfileImage);
                    }
                }
                catch (System.Exception ex)
                {
                    ExtensionMethods.ErrorLog(ex.Message, "UserProfileRepository.cs", "updateUserProfile-->ChangeProfilePic", request);
                }
            }
            return data;
        }
        /// <summary>
        /// Returns the rows of usp_GetFacebookFriendsList for request.UserId without further
        /// processing. Errors are logged and rethrown.
        /// </summary>
        public List<ResponseFacebookFriends> getFacebookFriendsList(RequestFacebook request)
        {
            List<ResponseFacebookFriends> data = new List<ResponseFacebookFriends>();
            using (GalnoVoContext db = new GalnoVoContext())
            {
                try
                {
                    data = db.Database.SqlQuery<ResponseFacebookFriends>("EXEC usp_GetFacebookFriendsList @UserId", new SqlParameter("@UserId", request.UserId)).ToList();
                    return data;
                }
                catch (System.Exception ex)
                {
                    ExtensionMethods.ErrorLog(ex.Message, "UserProfileRepository.cs", "getFacebookFriendsList", request);
                    throw ex;
                }
            }
        }
        #endregion

        #region Change Notification Status
        /// <summary>
        /// Turns per-follow notifications on or off for the follow row where FollowBy follows
        /// FollowTo. It also sets the message, for example "Notification is turned on". Errors roll
        /// back, are logged and rethrown.
        /// </summary>
        public ResponseChangeNotification changeNotificationSetting(RequestChangeNotification request)
        {
            ResponseChangeNotification data = new ResponseChangeNotification();
            using (GalnoVoContext db = new GalnoVoContext())
            {
                using (var transaction = db.Database.BeginTransaction())
                {
                    try
                    {
                        var currDT = DateTime.UtcNow;
                        var existingFollow = db.tblFollows.Where(x => x.FollowByUserId == request.FollowBy && x.UserId == request.FollowTo).FirstOrDefault();
                        // With no such row nothing is saved, IsSuccess keeps its default and the
                        // transaction is discarded uncommitted.
                        if (existingFollow != null)
                        {
                            existingFollow.IsNotificationsOn = request.IsNotificationsOn;
                            db.SaveChanges();
                            transaction.Commit();
                            data.IsSuccess = true;
                            data.Message = "Notification is turned " + ((request.IsNotificationsOn) ? "on" : "off");
                        }
                        else
                        {
                            data.Message = "This user is not in your friend list.";
                        }
                        return data;
                    }
                    catch (System.Exception ex)
                    {
                        transaction.Rollback();
                        ExtensionMethods.ErrorLog(ex.Message, "UserProfileRepository.cs", "changeNoitification", request);
                        throw ex;
                    }
                }
            }
        }
        #endregion

        #region Notification Functionality
        /// <summary>
        /// Returns a page of a user's notifications with a page 0 request treated as page 1. Each
        /// row's stored NotificationJson, as written by followFriend, followMultipleFriend and
        /// acceptRejectFriendRequest, is deserialized into a ResponseNotificationModel.
        /// </summary>
        public List<ResponseNotification> getUserNotificationList(RequestNotification request)
        {
            List<ResponseNotification> data = new List<ResponseNotification>();
            using (GalnoVoContext db = new GalnoVoContext())
            {
                try
                {
                    var pageSize = AppConstant.PageSize;
                    if (request.pageNo == 0)
                    {
                        request.pageNo = 1;
                    }

                    // The Select runs in memory over the procedure's rows, so the JSON is parsed
                    // once per notification. A row whose JSON does not fit
                    // ResponseNotificationModel ends the call in the catch.
                    return db.Database.SqlQuery<ResponseNotification>("EXEC usp_GetNotificationList @userId,@pageSize,@pageNo", new SqlParameter("@userId", request.userId), new SqlParameter("@pageSize", pageSize), new SqlParameter("@pageNo", request.pageNo)).Select(x => new ResponseNotification
                    {
                        rowNo = x.rowNo,
                        pkId = x.pkId,
                        NotificationType = x.NotificationType,
                        NotificationJson = x.NotificationJson,
                        CreatedDate = x.CreatedDate,
                        notification = Newtonsoft.Json.JsonConvert.DeserializeObject<ResponseNotificationModel>(x.NotificationJson),
                        isRead = x.isRead,
                        FollowByUserId = x.FollowByUserId,
                        IsProfessional = x.IsProfessional,
                        UserId = x.UserId,
                        IsDeleted = x.IsDeleted,
                        IsFollow = x.IsFollow,
                        RequestStatus = x.RequestStatus,
                    }).ToList();
                }
                catch (System.Exception ex)
                {
                    ExtensionMethods.ErrorLog(ex.Message, "UserProfileRepository.cs", "getUserNotificationList", request);
                    throw ex;
                }
            }
        }
        #endregion

        #region Accept Decline Request
        /// <summary>
        /// Answers a follow request. request.UserId is the user who received the request, held in
        /// sender, and request.FollowByUserId is the requester, held in receiver. Accepting turns
        /// the pending row into a friendship and notifies the requester; rejecting deletes the row
        /// and its notifications. Exceptions are logged and not rethrown, and an uncommitted
        /// transaction is discarded on dispose.
        /// </summary>
        public ResponseFriendRequest acceptRejectFriendRequest(RequestFriendRequest request)
        {
            ResponseFriendRequest data = new ResponseFriendRequest();
            try
            {

                using (GalnoVoContext db = new GalnoVoContext())
                {
                    using (var transaction = db.Database.BeginTransaction())
                    {
                        var sender = new CommonMethods().GetUser(request.UserId, request.FollowByUserId); //getting receiver details 
                        var receiver = new CommonMethods().GetUser(request.FollowByUserId, request.UserId);
                        // followExist is the requester's row toward the user. isReceiverfollow
                        // tells whether the user already follows the requester back, and it is
                        // sent in the push as IsFollow.
                        var followExist = db.tblFollows.Where(x => x.FollowByUserId == request.FollowByUserId && x.UserId == request.UserId).FirstOrDefault();
                        var isReceiverfollow = db.tblFollows.Where(x => x.FollowByUserId == request.UserId && x.UserId == request.FollowByUserId).Any();
                        // Without a follow row nothing is changed and the method returns with
                        // IsSuccess and Status at their defaults.
                        if (followExist != null)
                        {
                            // The request notification is matched by recipient, the UniqueId
                            // created in followFriend, and type PR. Accepting has an effect only
                            // when this row exists and the follow is not yet a friendship.
                            // Otherwise an accept still commits with no changes and reports
                            // IsSuccess true without a Status.
                            var followExistNotification = db.tblNotifications.Where(x => x.UserId == request.UserId && x.UniqueId == request.UniqueId && x.NotificationType == (int)PushNotificationType.PR).FirstOrDefault();
                            if (followExistNotification != null && request.IsAccept)
                            {
                                if (followExist.IsFriend == false)
                                {
                                    // The row moves from IsFollow false and IsFriend false to both
                                    // true, with per-pair notifications switched off.
                                    followExist.IsFriend = request.IsAccept;
                                    followExist.IsFollow = true;
                                    followExist.IsNotificationsOn = false;
                                    data.Status = (int)FriendRequetTypes.Accept;
                                    data.Message = "Accepted your follow request.";
                                    RequestAcceptNotification obj = new RequestAcceptNotification();
                                    { //send Notification
                                        obj.alert = sender.UserName + " Accepted your follow request.";
                                        obj.pushType = Convert.ToInt32(PushNotificationType.FF);
                                        obj.IsFollow = isReceiverfollow;
                                    }
                                    obj.UserName = sender.UserName;
                                    obj.UniqueKey = CommonFunction.RandomString(10);
                                    obj.UserType = sender.UserType;
                                    obj.UserId = sender.UserId;
                                    obj.ProfileImage = sender.ProfileImage;
                                    obj.CreatedDate = request.CreatedDate;

                                    // The round trip through PushTypeOne keeps only its declared
                                    // properties. body.UserId is then overwritten with the
                                    // requester's id, so the pushed payload carries the
                                    // requester's id while obj.UserId still holds the accepting
                                    // user's id.
                                    var body = Newtonsoft.Json.JsonConvert.DeserializeObject<PushTypeOne>(Newtonsoft.Json.JsonConvert.SerializeObject(obj));
                                    NotificationJsonResponse<PushTypeOne> notificationResponse = new NotificationJsonResponse<PushTypeOne>();
                                    body.UserId = receiver.UserId;
                                    notificationResponse.aps = body;
                                    PushNotificationModel model = new PushNotificationModel();
                                    model.message = Newtonsoft.Json.JsonConvert.SerializeObject(notificationResponse);

                                    // As in followFriend, the short alert is set after the push
                                    // text was serialized, so the device gets the text with the
                                    // user's name.
                                    obj.alert = "Accepted your follow request.";
                                    model.deviceKey = receiver.DeviceToken;
                                    model.deviceType = receiver.DeviceType;

                                    PushNotificationRepository notificationObj = new PushNotificationRepository();
                                    notificationObj.sendPushNotification(model);

                                    #region Save Notification
                                    tblNotification notification = new tblNotification();
                                    var uninqueId = CommonFunction.RandomString(10);
                                    // The requester's new FF notification is serialized now,
                                    // before obj is changed below. It records the accepting user
                                    // as senderId under a fresh unique id.
                                    notification.NotificationJson = Newtonsoft.Json.JsonConvert.SerializeObject(obj);
                                    notification.UserId = receiver.UserId;
                                    notification.UniqueId = uninqueId;
                                    notification.senderId = request.UserId;
                                    notification.NotificationType = Convert.ToInt32(PushNotificationType.FF);
                                    notification.isRead = false;
                                    notification.IsDeleted = false;
                                    notification.CreatedDate = request.CreatedDate;
                                    db.tblNotifications.Add(notification);//Save receiver notificaion

                                    // The accepting user's original PR notification is rewritten
                                    // in place into FF type. It takes the requester's id, type,
                                    // image and name, the new unique id and the text "Started
                                    // following you.". These obj changes must come after the
                                    // serialization above, or the requester's row would carry the
                                    // same data.
                                    followExistNotification.NotificationType = Convert.ToInt32(PushNotificationType.FF);
                                    obj.UniqueKey = uninqueId;
                                    obj.UserId = receiver.UserId;
                                    obj.UserType = receiver.UserType;
                                    obj.ProfileImage = receiver.ProfileImage;
                                    obj.CreatedDate = request.CreatedDate;
                                    obj.UserName = receiver.UserName;
                                    obj.alert = "Started following you.";
                                    followExistNotification.NotificationJson = Newtonsoft.Json.JsonConvert.SerializeObject(obj); //Edit sender old notification
                                    #endregion

                                }
                            }
                            // Rejecting works independently of the accept block. It removes the PR
                            // notification if it was found and the first FF notification from the
                            // requester to the user. It also deletes the follow row, so the
                            // requester can send a new request later.
                            if (false == request.IsAccept)
                            {
                                if (followExistNotification != null)
                                {
                                    db.tblNotifications.Remove(followExistNotification);
                                }

                                var followedNotification = db.tblNotifications.Where(x => x.senderId == request.FollowByUserId && x.UserId == request.UserId && x.NotificationType == (int)PushNotificationType.FF).FirstOrDefault();

                                if (followedNotification != null)
                                {
                                    db.tblNotifications.Remove(followedNotification);
                                }
                                db.tblFollows.Remove(followExist);
                                data.Status = (int)FriendRequetTypes.Reject;
                                data.Message = "Reject your follow request.";
                            }
                            // Both paths share this save and commit, which also runs when neither
                            // changed anything.
                            db.SaveChanges();
                            transaction.Commit();
                            data.IsSuccess = true;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Errors are logged with the request and swallowed, so the caller sees IsSuccess
                // false.
                ExtensionMethods.ErrorLog(ex.Message, "UserProfileRepository.cs", "acceptRejectFriendRequest", request);
            }
            return data;
        }
       
        #endregion

        /// <summary>
        /// Change User password
        /// </summary>
        /// <param name="changePasswordViewModel">ChangePasswordModel obj</param>
        /// <returns>ChangePasswordResponse</returns>
        public ChangePasswordResponse changePassword(ChangePasswordModel changePasswordViewModel)
        {
            // Changes a password only after the old one is verified against the stored PBKDF2
            // hash. A missing user or a wrong old password returns IsSuccess false with a message.
            // Exceptions roll back, are logged and rethrown.
            var responseForNewPassword = new ChangePasswordResponse();

            using (GalnoVoContext db = new GalnoVoContext())
            {
                using (var transaction = db.Database.BeginTransaction())
                {
                    try
                    {
                        var user = db.tblUsers.SingleOrDefault(usr => usr.UserId == changePasswordViewModel.userId);

                        if (user != null)
                        {
                            // HashPasswordDecryption rehashes the supplied old password with the
                            // user's stored salt. Equality with the stored hash proves the old
                            // password. HashPassword then produces a new salt and hash, and both
                            // stored values are replaced.
                            var PBKDF2 = new PBKDF2();
                            EncryptionResponse oldHash = PBKDF2.HashPasswordDecryption(changePasswordViewModel.oldPassword, user.hashedSalt);
                            if (oldHash != null && oldHash.hashedPassword == user.hashedPassword)
                            {

                                EncryptionResponse oEncryptionResponse = PBKDF2.HashPassword(changePasswordViewModel.newPassword);
                                if (oEncryptionResponse != null)
                                {
                                    user.hashedSalt = oEncryptionResponse.slatBytes;
                                    user.hashedPassword = oEncryptionResponse.hashedPassword;
                                }
                                db.SaveChanges();
                                transaction.Commit();
                                responseForNewPassword.Message = "Password changed successfully.";
                                responseForNewPassword.IsSuccess = true;
                            }
                            else
                            {
                                responseForNewPassword.Message = "Old password not matched.";
                                responseForNewPassword.IsSuccess = false;
                            }
                        }
                        else
                        {
                            // An unknown userId gets a generic message rather than saying the user
                            // does not exist.
                            responseForNewPassword.Message = "There is some problem to change password. Please try again!";
                            responseForNewPassword.IsSuccess = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        // The log object carries only userId, so neither password is written to
                        // the error log.
                        ExtensionMethods.ErrorLog(ex.Message, "UserProfileRepository.cs", "changePassword", new { changePasswordViewModel.userId });
                        transaction.Rollback();
                        throw ex;
                    }
                    return responseForNewPassword;
                }
            }
        }

        /// <summary>
        /// Invite professional
        /// </summary>
        public ResponseInviteProfessional InviteProfessional(RequestInviteProfessional model)
        {
            // Records a professional invitation for each invitee with an email address and then
            // mails them all. Errors set IsSuccess false with a generic message and are not
            // rethrown.
            var resp = new ResponseInviteProfessional();
            using (GalnoVoContext db = new GalnoVoContext())
            {
                using (var transaction = db.Database.BeginTransaction())
                {
                    try
                    {
                        var user = db.tblUsers.SingleOrDefault(usr => usr.UserId == model.UserId);

                        // The template is read once and #sender is replaced with the inviting
                        // user's name. Each invitee then works on its own copy, where #name,
                        // #emailid and #profid are filled in, so values never leak from one email
                        // into the next.
                        var emailBody = new SignUpRepository().ReadEmailformats(MailerTypes.Professional_Invitation);
                        emailBody = emailBody.Replace("#sender", user.UserName);

                        var InvitationList = new List<tblInvite>();

                        List<EmailModel> LstEmail = new List<EmailModel>();

                        foreach (InviteProfessional invitedUser in model.InviteUser)
                        {
                            // Invitees without an email address are skipped completely: no invite
                            // row and no mail.
                            if (!string.IsNullOrEmpty(invitedUser.UserEmailId))
                            {
                                EmailModel oEmail = new EmailModel();

                                tblInvite oPerson = new tblInvite();
                                oPerson.EmailId = invitedUser.UserEmailId;
                                oEmail.userEmail = invitedUser.UserEmailId;
                                // The same random IdentificationNo is stored on the invite row and
                                // inserted into the mail through #profid, so the mailed text and
                                // the stored row carry the same value.
                                oPerson.IdentificationNo = CommonFunction.RandomString();
                                oEmail.subject = Utility.MSG_TITLE_NORMAL_INVITATION;
                                var emailText = emailBody;
                                emailText = emailText.Replace("#name", invitedUser.UserName);
                                emailText = emailText.Replace("#emailid", invitedUser.UserEmailId);
                                emailText = emailText.Replace("#profid", oPerson.IdentificationNo);
                                oPerson.InvitedBy = model.UserId;
                                oPerson.FullName = invitedUser.UserName;
                                oPerson.IsProfessional = true;
                                oPerson.IsAccepted = false;
                                oPerson.IsInvitedByAdmin = false;
                                oPerson.IsDeleted = false;
                                oPerson.CreatedDate = DateTime.UtcNow;
                                oPerson.UpdatedDate = DateTime.UtcNow;
                                InvitationList.Add(oPerson);
                                oEmail.body = emailText;
                                LstEmail.Add(oEmail);
                            }
                        }
                        // All invite rows are saved and committed before any mail is sent, and
                        // SendMails receives the whole list in one call.
                        db.tblInvites.AddRange(InvitationList);
                        db.SaveChanges();
                        transaction.Commit();

                        new CommonMethods().SendMails(LstEmail);


                        resp.IsSuccess = true;
                        resp.Message = "Invitation send successfully!";
                    }
                    catch (Exception ex)
                    {
                        // Any failure, including a missing inviting user, ends up here with
                        // IsSuccess false and the generic message.
                        resp.IsSuccess = false;
                        resp.Message = "An error occured to send invitation!";
                        ExtensionMethods.ErrorLog(ex.Message, "UserProfileRepository.cs", "InviteProfessional", model);
                        transaction.Rollback();
                    }

                }
            }
            return resp;
        }

        /// <summary>
        /// Get notification count
        /// </summary>
        public ResponseNotificationCount GetNotificationCount(RequestNotification request)
        {
            using (GalnoVoContext db = new GalnoVoContext())
            {
                try
                {
                    // Runs usp_GetNotificationCount with PushType.NewPost as the type and returns
                    // the first row, or null when the procedure returns none. GetFollowCount runs
                    // the same call.
                    return db.Database.SqlQuery<ResponseNotificationCount>("EXEC usp_GetNotificationCount @userID,@notificationType", new SqlParameter("@userID", request.userId), new SqlParameter("@notificationType", (int)PushType.NewPost)).FirstOrDefault();
                }
                catch (System.Exception ex)
                {
                    ExtensionMethods.ErrorLog(ex.Message, "UserProfileRepository.cs", "NotificationCount", request);
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Change User Type
        /// </summary>
        /// <param name="model">ChangeUserTypeRequestModel obj</param>
        /// <returns>ChangeUserTypeResponse</returns>
        public ChangeUserTypeResponse ChangeUserType(ChangeUserTypeRequest model)
        {
            var resp = new ChangeUserTypeResponse();
            using (GalnoVoContext db = new GalnoVoContext())
            {
                using (var transaction = db.Database.BeginTransaction())
                {
                    try
                    {
                        // The user is expected to exist, since UserType is set without a check.
                        // Because updateUserProfile branches on the stored UserType, this value
                        // decides which profile fields later updates accept.
                        var user = db.tblUsers.SingleOrDefault(usr => usr.UserId == model.UserId);
                        user.UserType = model.UserType;
                        db.SaveChanges();
                        transaction.Commit();
                        resp.IsSuccess = true;
                        resp.Message = "UserType change successfuly.";
                        return resp;
                    }
                    catch (System.Exception ex)
                    {
                        ExtensionMethods.ErrorLog(ex.Message, "UserProfileRepository.cs", "ChangeUserType", model);
                        throw ex;
                    }
                }
            }
        }

        #region Blocked User List
        public List<BlockedUserResponse> getBlockedUserList(BlockedUserListRequest request)
        {
            List<BlockedUserResponse> data = new List<BlockedUserResponse>();
            using (GalnoVoContext db = new GalnoVoContext())
            {
                try
                {
                    var pageSize = AppConstant.PageSize;
                    if (request.pageNo == 0)
                    {
                        request.pageNo = 1;
                    }

                    // EXEC binds these values by position, and here @pageNo comes before
                    // @pageSize, unlike the other paging procedures. The order in this text must
                    // match the procedure's parameter order.
                    data = db.Database.SqlQuery<BlockedUserResponse>("EXEC usp_BlockedUsers @UserId,@pageNo,@pageSize,@SearchText",
                        new SqlParameter("@UserId", request.UserId),
                        new SqlParameter("@pageNo", request.pageNo),
                        new SqlParameter("@pageSize", pageSize),
                        new SqlParameter("@SearchText", request.searchText)).ToList();
                    foreach (var item in data)
                    {
                        // Departments are parsed into DepartmentList as in the follower lists, but
                        // the raw XML string is kept on the row.
                        if (!string.IsNullOrEmpty(item.Departments))
                        {
                            var dpt = XDocument.Parse(item.Departments).Element("Departments").Elements("DepartmentId").Select(x => new DepartmentList()
                            {
                                DepartmentId = Convert.ToInt32(x.Element("DepartmentId").Value),

                            }).ToList();
                            if (dpt != null && dpt.Count > 0)
                            {
                                item.DepartmentList = dpt;
                            }
                        }
                    }
                    return data;
                }
                catch (System.Exception ex)
                {
                    ExtensionMethods.ErrorLog(ex.Message, "UserProfileRepository.cs", "getUserFollowersList", request);
                    throw ex;
                }
            }
        }
        #endregion

        #region Delete User Profile
        /// <summary>
        /// Hides a profile instead of deleting it: IsInvisible is set with a UTC timestamp and no
        /// rows are removed. The result is false when no user matches and true after the save.
        /// Errors are logged and rethrown.
        /// </summary>
        public bool DeleteProfile(BlockUserCommonRequest request)
        {
            bool result = false;
            using (GalnoVoContext db = new GalnoVoContext())
            {
                try
                {
                    var user = db.tblUsers.Where(x => x.UserId == request.UserId).FirstOrDefault();
                    if (user != null)
                    {
                        user.IsInvisible = true;
                        user.DateOfInvisible = DateTime.UtcNow;
                        db.SaveChanges();
                        result = true;
                    }
                }
                catch (System.Exception ex)
                {
                    ExtensionMethods.ErrorLog(ex.Message, "UserProfileRepository.cs", "DeleteProfile", request);
                    throw ex;
                }
            }
            return result;
        }
        #endregion

        #region Helper Method
        /// <summary>
        /// Turns post category XML into ResponseCategory items. It returns an empty list for a null
        /// or empty string and never returns null.
        /// </summary>
        private List<ResponseCategory> Categories(string Category)
        {
            var categories = new List<ResponseCategory>();

            if (!string.IsNullOrEmpty(Category))
            {
                // Expected shape:
                // <Categories><CategoryId><PostCategoryId>3</PostCategoryId></CategoryId></Categories>
                // gives one category with id 3. A CategoryId without a PostCategoryId child, or a
                // non-numeric value, throws.
                var parsed = XDocument.Parse(Category).Element("Categories").Elements("CategoryId").Select(x => new ResponseCategory()
                {
                    CategoryId = Convert.ToInt32(x.Element("PostCategoryId").Value),
                }).ToList();

                if (parsed != null && parsed.Count > 0)
                {
                    categories = parsed;
                }
            }
            return categories;
        }

        /// <summary>
        /// Turns department XML into DepartmentList items. The Departments root wraps DepartmentId
        /// elements that each hold a DepartmentId child, so
        /// &lt;Departments&gt;&lt;DepartmentId&gt;&lt;DepartmentId&gt;2&lt;/DepartmentId&gt;&lt;/DepartmentId&gt;&lt;/Departments&gt;
        /// gives id 2. Empty input gives an empty list.
        /// </summary>
        private List<DepartmentList> Departments(string department)
        {
            var departments = new List<DepartmentList>();

            if (!string.IsNullOrEmpty(department))
            {
                var parsed = XDocument.Parse(department).Element("Departments").Elements("DepartmentId").Select(x => new DepartmentList()
                {
                    DepartmentId = Convert.ToInt32(x.Element("DepartmentId").Value),
                }).ToList();

                if (parsed != null && parsed.Count > 0)
                {
                    departments = parsed;
                }
            }
            return departments;
        }
        #endregion

        #region Get Follow Notification Count
        /// <summary>
        /// Returns only the followCount of usp_GetNotificationCount's first row. If the procedure
        /// returns no row, the property access throws, and the error is logged and rethrown.
        /// </summary>
        public long GetFollowCount(RequestNotification request)
        {
            using (GalnoVoContext db = new GalnoVoContext())
            {
                try
                {
                    return db.Database.SqlQuery<ResponseNotificationCount>("EXEC usp_GetNotificationCount @userID,@notificationType", new SqlParameter("@userID", request.userId), new SqlParameter("@notificationType", (int)PushType.NewPost)).FirstOrDefault().followCount;
                }
                catch (System.Exception ex)
                {
                    ExtensionMethods.ErrorLog(ex.Message, "UserProfileRepository.cs", "GetFollowCount", request);
                    throw ex;
                }
            }
        }
        #endregion

        #region V2
        /// <summary>
        /// Parses tagged-user XML for the V2 feed into SharedUser items, returning an empty list
        /// for null or empty input.
        /// </summary>
        private List<SharedUser> TaggedUsers(string taggeduser)
        {
            var taggedUser = new List<SharedUser>();

            if (!string.IsNullOrEmpty(taggeduser))
            {
                // Each row under parentNode must contain userID, UserName, UserType and
                // profileImage children. Reading .Value on a missing child throws, and a
                // non-numeric userID or UserType fails conversion.
                var user = XDocument.Parse(taggeduser).Element("parentNode").Elements("row").Select(element => new SharedUser()
                {
                    UserId = Convert.ToInt64(element.Element("userID").Value),
                    UserName = element.Element("UserName").Value ?? "",
                    UserType = Convert.ToInt32(element.Element("UserType").Value),
                    tagToProfileImage = element.Element("profileImage").Value ?? "",
                }).ToList();

                if (user != null && user.Count > 0)
                {
                    taggedUser = user;
                }
            }
            return taggedUser;
        }

        /// <summary>
        /// Parses comment XML for the V2 feed. The comment and user ids are kept as strings, while
        /// CreatedDate is converted to a DateTime.
        /// </summary>
        private List<Comments> Comments(string comment)
        {
            var comments = new List<Comments>();

            if (!string.IsNullOrEmpty(comment))
            {
                // Each row under parentNode needs CommentId, userID, CreatedDate, CommentText,
                // UserName and profileImage children. Convert.ToDateTime parses the date with the
                // current culture's rules.
                var commentList = XDocument.Parse(comment).Element("parentNode").Elements("row").Select(element => new Comments()
                {
                    commentId = element.Element("CommentId").Value ?? "",
                    commentedId = element.Element("userID").Value ?? "",
                    createdDate = Convert.ToDateTime(element.Element("CreatedDate").Value),
                    comment = element.Element("CommentText").Value ?? "",
                    commentedBy = element.Element("UserName").Value ?? "",
                    commentUserImage = element.Element("profileImage").Value ?? ""
                }).ToList();

                if (commentList != null && commentList.Count > 0)
                {
                    comments = commentList;
                }
            }
            return comments;
        }

        /// <summary>
        /// Reads the same Categories/CategoryId/PostCategoryId shape as Categories but returns
        /// RequestCommonList items with Id, as the V2 feed's mappedCategory expects. Empty input
        /// gives an empty list.
        /// </summary>
        private List<RequestCommonList> CategoriesV2(string Category)
        {
            var categories = new List<RequestCommonList>();

            if (!string.IsNullOrEmpty(Category))
            {
                var cat = XDocument.Parse(Category).Element("Categories").Elements("CategoryId").Select(x => new RequestCommonList()
                {
                    Id = Convert.ToInt32(x.Element("PostCategoryId").Value),
                }).ToList();

                if (cat != null && cat.Count > 0)
                {
                    categories = cat;
                }
            }
            return categories;
        }
        #endregion
    }
}
