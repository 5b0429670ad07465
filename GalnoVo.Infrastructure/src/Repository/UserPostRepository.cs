/*
 * Stores and reads user posts and related social records through Entity Framework contexts and
 * stored procedures. It creates and edits posts with their attachments, categories and tagged
 * users, soft-deletes, reports, saves and views posts, lists users, and blocks or unfollows them.
 * Every public method opens and disposes its own GalnoVoContext, so no state is shared between
 * calls. Most writing methods wrap their SaveChanges calls in one transaction that is rolled back,
 * logged and rethrown on an exception. Post creation and editing build push payloads and
 * notification rows and hand the pushes to PushNotificationRepository. Read methods turn XML
 * columns from the procedures into lists through the private parsers at the end.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using GalnoVo.Common.Interface;
using GalnoVo.Common.Model; 
using GalnoVo.Common.Utilities;
using System.Xml.Linq;
using Newtonsoft.Json;
using GoogleMaps.LocationServices;
using GalnoVo.Common;
using GalnoVo.Common.Model.Chat;

namespace GalnoVo.Infrastructure.Repository
{
    /// <summary>
    /// Has no fields; every method creates its own context and helper objects, so an instance
    /// carries nothing from one call to the next.
    /// </summary>
    public class UserPostRepository : IUserPost
    {
        /// <summary>
        /// Creates a post and its child rows in one transaction, then queues pushes for tagged
        /// users and for followers with notifications on. Returns the new UserPostId. When the
        /// requesting-user lookup returns null, nothing is saved or committed and the response
        /// keeps its default id.
        /// </summary>
        public ResponseUserPost createUserPost(RequestCreateFeedModel request)
        {
            ResponseUserPost response = new ResponseUserPost();
            // The tagged-user and follower branches share this list, so all pushes go out in a
            // single sendPushNotification call near the end.
            List<PushNotificationModel> pushList = new List<PushNotificationModel>();
            using (GalnoVoContext db = new GalnoVoContext())
            {
                // Every SaveChanges below runs inside this transaction. Leaving the using block
                // without Commit, as on the null-user path, discards the work.
                using (System.Data.Entity.DbContextTransaction ts = db.Database.BeginTransaction())
                {
                    try
                    {
                        // reqUser supplies the sender name, type, image and id that are embedded
                        // in every notification built below.
                        var reqUser = new CommonMethods().GetUser(request.UserId, 0);
                        if (reqUser != null)
                        {
                            // The request's CreatedDate, not the server clock, stamps the post,
                            // its attachments, categories and notifications, so all rows of one
                            // request share one value.
                            var utcNow = request.CreatedDate;
                            tblUserPost objPst = new tblUserPost();
                            objPst.PostTitle = request.PostTitle;
                            objPst.PostMessage = request.PostMessage;
                            // Starting from an empty string keeps the Replace call below from
                            // running on null when no files are given.
                            objPst.FileUrl = "";
                            objPst.FileType = request.FileType;
                            // The first element of Files overrides the post's own FileUrl and
                            // FileType. The whole list, including that first file, is also stored
                            // as attachment rows further down.
                            if (request.Files != null && request.Files.Count >= 1)
                            {
                                objPst.FileUrl = request.Files[0].FileUrl;
                                objPst.FileType = request.Files[0].FileType;
                            }

                            // Semicolons are stripped, and an empty result falls back to
                            // request.FileUrl. Example: with no Files the URL starts as "" and
                            // becomes request.FileUrl; a first file whose URL is only ";" also
                            // ends up with request.FileUrl.
                            objPst.FileUrl = objPst.FileUrl.Replace(";", "");
                            if (String.IsNullOrEmpty(objPst.FileUrl))
                            {
                                objPst.FileUrl = request.FileUrl;
                            }

                            objPst.UserId = request.UserId;
                            objPst.CreatedDate = utcNow;
                            objPst.UpdatedDate = utcNow;
                            objPst.IsActive = true;
                            objPst.IsPrivate = request.IsPrivate;
                            objPst.Url = request.Url;
                            objPst.videoDuration = request.videoDuration;
                            objPst.FileHeight =request.FileHeight;
                            objPst.FileWidth = request.FileWidth;
                            // IsSave forces an unpublished draft whatever IsPublish holds;
                            // otherwise the request's IsPublish is taken as is. isDraft is set on
                            // both paths, so the isDraft.Value reads further down always find a
                            // value.
                            if (request.IsSave)
                            {
                                objPst.isDraft = true;
                                objPst.IsPublish = false;
                            }
                            else
                            {
                                objPst.IsPublish = request.IsPublish;
                                objPst.isDraft = false;
                            }

                            // A new post starts with every counter at zero and every moderation
                            // and visibility flag cleared.
                            objPst.IsDeleted = false;
                            objPst.isHide = false;
                            objPst.IsAdminAction = false;
                            objPst.ReportedCount = 0;
                            objPst.LikeCount = 0;
                            objPst.ViewCount = 0;
                            objPst.CommentCount = 0;
                            db.tblUserPosts.Add(objPst);
                            // Saving here makes EF fill objPst.UserPostId from the database, and
                            // the attachment, category, tag and notification rows below all need
                            // it as their key.
                            db.SaveChanges();
                            // Each file gets its own attachment row with its own type, duration
                            // and size, and each row is saved as soon as it is added.
                            if (request.Files != null)
                            {
                                foreach (var files in request.Files)
                                {
                                    tblUserPostAttachment objAttachment = new tblUserPostAttachment();
                                    objAttachment.AttachmentType = files.FileType;
                                    objAttachment.AttachmentUrl = files.FileUrl;
                                    objAttachment.AttachmentDuration = files.videoDuration;
                                    objAttachment.AttachmentFileHeight = files.FileHeight;
                                    objAttachment.AttachmentFileWidth = files.FileWidth;
                                    objAttachment.isDeleted = false;
                                    objAttachment.UserPostId = objPst.UserPostId;
                                    objAttachment.CreatedDate = utcNow;
                                    objAttachment.UpdatedDate = utcNow;
                                    db.tblUserPostAttachments.Add(objAttachment);
                                    db.SaveChanges();
                                }
                            }

                            // Category ids already stored for this post are skipped. The remaining
                            // ids are collected and written with one SaveChanges.
                            if (request.mappedCategory != null && request.mappedCategory.Count > 0)
                            {
                                List<tblPostCategory> lstCategory = new List<tblPostCategory>();

                                foreach (var item in request.mappedCategory)
                                {
                                    var _tag = db.tblPostCategories.Any(x => x.UserPostId == objPst.UserPostId && x.PostCategoryId == item.Id);
                                    if (_tag == false)
                                    {
                                        tblPostCategory objCategory = new tblPostCategory();
                                        objCategory.UserPostId = objPst.UserPostId;
                                        objCategory.PostCategoryId = item.Id;
                                        objCategory.IsDeleted = false;
                                        objCategory.CreatedDate = utcNow;
                                        lstCategory.Add(objCategory);
                                    }

                                }

                                if (lstCategory.Count > 0)
                                {
                                    db.tblPostCategories.AddRange(lstCategory);
                                    db.SaveChanges();
                                }
                            }

                            // Tags are stored only for a published, non-draft post. Example:
                            // IsPublish true with IsSave true gives isDraft true, so no tag rows
                            // and no tag notifications are written.
                            if (request.TaggedUsers != null && request.TaggedUsers.Count > 0 && request.IsPublish)
                            {
                                // isDraft came from IsSave above, so with IsPublish true this
                                // check passes only when IsSave was false.
                                if (objPst.isDraft.Value == false)
                                {
                                    var _taggedUser = new List<tblPostTaggedUser>();
                                    List<tblNotification> lstNotification_Post = new List<tblNotification>();
                                    foreach (var item in request.TaggedUsers)
                                    {
                                        tblPostTaggedUser objTaggedUser = new tblPostTaggedUser();
                                        objTaggedUser.fkUserPostId = objPst.UserPostId;
                                        objTaggedUser.fkUserId = item.Id;
                                        objTaggedUser.isDeleted = false;
                                        objTaggedUser.isActive = true;
                                        _taggedUser.Add(objTaggedUser);

                                        // The tag row has already been added, so a user whose
                                        // lookup returns null is still tagged but gets no
                                        // notification.
                                        var postUser = new CommonMethods().GetUser(item.Id, reqUser.UserId);
                                        if (reqUser != null && postUser != null)
                                        {
                                            bool _sendAndStore = false;


                                            // The badge is the receiver's unread count, taken
                                            // before this request's notifications are saved.
                                            // Example: a receiver with 3 unread rows gets badge 3
                                            // in the push.
                                            var lstTotalNotification = db.tblNotifications.Where(x => x.UserId == postUser.UserId && x.isRead == false).Count();

                                            String _Unique_Key = CommonFunction.RandomString(10);

                                            CommentNotification notification = new CommentNotification();
                                            PushNotificationModel model = new PushNotificationModel();

                                            // LikeTagGroupId decides only whether a push is sent.
                                            // OFF sends none, AnyOne always sends, and FriendsOnly
                                            // sends only when IsFriend is true. Any other value
                                            // sends nothing. The notification row further down is
                                            // stored in every case.
                                            if (postUser.LikeTagGroupId != (int)LikeTagGroup.OFF)
                                            {
                                                if (postUser.LikeTagGroupId == (int)Privacy.AnyOne)
                                                {
                                                    _sendAndStore = true;
                                                }
                                                else if (postUser.LikeTagGroupId == (int)Privacy.FriendsOnly)
                                                {
                                                    if (postUser.IsFriend)
                                                    {
                                                        _sendAndStore = true;
                                                    }
                                                }
                                            }

                                            notification.badge = lstTotalNotification;
                                            notification.ReceiverId = postUser.UserId;
                                            notification.UniqueKey = _Unique_Key;
                                            notification.alert = reqUser.UserName + " Tagged you on a post.";
                                            notification.pushType = (int)PushType.TaggedInPost;
                                            notification.UserName = reqUser.UserName;
                                            notification.UserType = reqUser.UserType;
                                            notification.UserId = reqUser.UserId;
                                            notification.UserPostId = objPst.UserPostId;
                                            notification.ProfileImage = reqUser.ProfileImage;
                                            notification.FileUrl = objPst.FileUrl;
                                            notification.FileType = objPst.FileType.Value;
                                            notification.CreatedDate = utcNow;
                                            NotificationJsonResponse<PushTypeTwo> response_json = new NotificationJsonResponse<PushTypeTwo>();
                                            // Serializing the notification and reading it back as
                                            // PushTypeTwo copies every property with a matching
                                            // JSON name into the push type. UserPostId is then set
                                            // explicitly on the copy.
                                            PushTypeTwo objStandard = JsonConvert.DeserializeObject<PushTypeTwo>(JsonConvert.SerializeObject(notification));
                                            objStandard.UserPostId = objPst.UserPostId;
                                            response_json.aps = objStandard;
                                            // The push message is serialized while alert still
                                            // starts with the sender's name. Alert is then
                                            // shortened, so the stored NotificationJson holds only
                                            // the short text.
                                            model.message = JsonConvert.SerializeObject(response_json);
                                            notification.alert = "Tagged you on a post.";

                                            model.deviceKey = postUser.DeviceToken;
                                            model.deviceType = postUser.DeviceType;
                                            if (_sendAndStore)
                                            {
                                                pushList.Add(model);
                                            }

                                            // Each tagged user who was found gets one notification
                                            // row, carrying the same UniqueId as the push so the
                                            // two can be matched.
                                            lstNotification_Post.Add(new tblNotification { senderId = reqUser.UserId, UniqueId = _Unique_Key, IsDeleted = false, isRead = false, NotificationJson = JsonConvert.SerializeObject(notification), UserId = postUser.UserId, NotificationType = (int)PushType.TaggedInPost, CreatedDate = utcNow });

                                        }

                                    }

                                    // Tag rows and their notification rows are written together in
                                    // one SaveChanges.
                                    if (_taggedUser.Count > 0)
                                    {
                                        db.tblPostTaggedUsers.AddRange(_taggedUser);
                                        db.tblNotifications.AddRange(lstNotification_Post);
                                        db.SaveChanges();
                                    }
                                }
                            }

                            // The id is set before the follower step, but the caller receives it
                            // only if the rest of the method finishes without an exception.
                            response.UserPostId = objPst.UserPostId;


                            List<tblNotification> followerNotifications = new List<tblNotification>();

                            // In tblFollows, UserId is the followed account and FollowByUserId is
                            // the follower. This query loads the poster's followers whose follow
                            // row has IsNotificationsOn set.
                            var postFollows = db.tblFollows.Where(x => x.UserId == request.UserId && x.IsNotificationsOn == true).ToList();
                            if (postFollows != null && postFollows.Count() > 0 && request.IsPublish)
                            {
                                // Followers use the same publish and non-draft gate as tagging, so
                                // drafts and unpublished posts notify no followers.
                                if (objPst.isDraft.Value == false)
                                {
                                    foreach (var f in postFollows)
                                    {
                                        // A follower is notified only when the lookup finds them
                                        // and their own IsNotificationsOn is true. There is no
                                        // LikeTagGroupId check here, so every such follower gets a
                                        // push.
                                        var follow = new CommonMethods().GetUser(f.FollowByUserId.Value,reqUser.UserId);

                                        if (follow != null && follow.IsNotificationsOn)
                                        {
                                            var lstTotalNotification = db.tblNotifications.Where(x => x.UserId == follow.UserId && x.isRead == false).Count();

                                            String _Unique_Key = CommonFunction.RandomString(10);

                                            CommentNotification notification = new CommentNotification();
                                            notification.badge = lstTotalNotification;
                                            notification.ReceiverId = follow.UserId;
                                            notification.UniqueKey = _Unique_Key;
                                            notification.alert = reqUser.UserName + " Just created a post.";
                                            notification.pushType = (int)PushType.UserCreatedNewPost;
                                            notification.ProfileImage = reqUser.ProfileImage;
                                            notification.UserName = reqUser.UserName;
                                            notification.UserType = reqUser.UserType;
                                            notification.UserId = reqUser.UserId;
                                            notification.UserPostId = objPst.UserPostId;
                                            notification.FileUrl = objPst.FileUrl;
                                            notification.FileType = objPst.FileType.Value;
                                            notification.CreatedDate = utcNow;

                                            PushNotificationModel model = new PushNotificationModel();

                                            NotificationJsonResponse<PushTypeTwo> response_json = new NotificationJsonResponse<PushTypeTwo>();
                                            PushTypeTwo objStandard = JsonConvert.DeserializeObject<PushTypeTwo>(JsonConvert.SerializeObject(notification));
                                            objStandard.UserPostId = objPst.UserPostId;
                                            response_json.aps = objStandard;
                                            model.message = JsonConvert.SerializeObject(response_json);

                                            // The same split as in the tag branch applies: the
                                            // push carries the sender's name in the alert, while
                                            // the stored row keeps the shorter text.
                                            notification.alert = "Just created a post.";

                                            model.deviceKey = follow.DeviceToken;
                                            model.deviceType = follow.DeviceType;
                                            pushList.Add(model);
                                            // Follower notification rows are collected here but
                                            // written only in the block below.
                                            followerNotifications.Add(new tblNotification { senderId = reqUser.UserId, UniqueId = _Unique_Key, isRead = false, IsDeleted = false, NotificationJson = JsonConvert.SerializeObject(notification), UserId = follow.UserId, NotificationType =(int)PushType.UserCreatedNewPost, CreatedDate = utcNow });
                                        }
                                    }

                                }
                            }

                            // Pushes are handed to sendPushNotification before the follower rows
                            // are saved and before Commit, so a later rollback removes the rows
                            // but not the handed-off pushes. Follower notification rows are stored
                            // only when at least one push, from tags or followers, was queued.
                            if (pushList.Count > 0)
                            {
                                new PushNotificationRepository().sendPushNotification(pushList);
                                db.tblNotifications.AddRange(followerNotifications);
                                db.SaveChanges();
                            }

                            // Commits everything saved above. This line is reached only when
                            // reqUser was found.
                            ts.Commit();
                        }

                        return response;
                    }
                    catch (Exception ex)
                    {
                        // Undoes every SaveChanges of this request, logs the message together with
                        // the request, and passes the exception on to the caller.
                        ts.Rollback();
                        ex.Message.ErrorLog("UserPostRepository.cs", "createUserPost", request);
                        throw ex;
                    }
                }
            }
        }

        /// <summary>
        /// Edits a post owned by request.UserId. It rewrites the post's fields, replaces its
        /// categories, syncs its tagged users and notifies only the users who are newly tagged.
        /// Returns the post id, or the default id when no post matches both UserPostId and UserId.
        /// </summary>
        public ResponseUserPost updateUserPost(RequestCreateFeedModel request)
        {
            ResponseUserPost response = new ResponseUserPost();
            using (GalnoVoContext db = new GalnoVoContext())
            {
                using (System.Data.Entity.DbContextTransaction ts = db.Database.BeginTransaction())
                {
                    try
                    {
                        // As in createUserPost, the request's CreatedDate stamps UpdatedDate, the
                        // new rows and the notifications.
                        var utcNow = request.CreatedDate;
                        var RequestUser = new CommonMethods().GetUser(request.UserId, 0);
                        List<tblNotification> notificationData = new List<tblNotification>();
                        List<PushNotificationModel> pushList = new List<PushNotificationModel>();
                        // A post is found only when its UserId equals request.UserId. Any other
                        // pair leaves _post null, and the method writes nothing.
                        var _post = db.tblUserPosts.Where(x => x.UserId == request.UserId && x.UserPostId == request.UserPostId).FirstOrDefault();
                        if (_post != null)
                        {
                            _post.Url = request.Url;
                            _post.PostTitle = request.PostTitle;
                            _post.PostMessage = request.PostMessage;
                            // FileUrl is rebuilt from scratch. It takes the first file's URL,
                            // strips semicolons, then falls back to request.FileUrl and then to
                            // request.contentUrl while it is still empty. FileType comes from the
                            // first file or else from request.FileType. Attachment rows are left
                            // as they are.
                            _post.FileUrl = "";
                            if (request.Files != null && request.Files.Count > 0)
                            {
                                _post.FileUrl = request.Files[0].FileUrl;
                            }

                            if (request.Files != null && request.Files.Count() > 0)
                            {
                                _post.FileType = request.Files[0].FileType;
                            }
                            else
                            {
                                _post.FileType = request.FileType;
                            }

                            _post.FileUrl = _post.FileUrl.Replace(";", "");
                            if (String.IsNullOrEmpty(_post.FileUrl))
                            {
                                _post.FileUrl = request.FileUrl;
                            }
                            if (String.IsNullOrEmpty(_post.FileUrl))
                            {
                                _post.FileUrl = request.contentUrl;
                            }
                            _post.UserId = request.UserId;
                            _post.UpdatedDate = utcNow;
                            _post.IsPrivate = request.IsPrivate;
                            // A stored draft is published when the request is not marked IsDarft:
                            // CreatedDate moves to utcNow and the draft and publish flags flip. A
                            // request marked as a draft, or a post that is already published,
                            // keeps its CreatedDate and flags.
                            if (!request.IsDarft && _post.isDraft.Value)
                            {
                                _post.CreatedDate = utcNow;
                                _post.isDraft = false;
                                _post.IsPublish = true;
                            }

                            db.SaveChanges();
                            // Categories are replaced wholesale. All current rows for the post are
                            // removed and saved first, so the existence check in the loop below
                            // runs against an emptied set.
                            var category = db.tblPostCategories.Where(x => x.UserPostId == _post.UserPostId).ToList();
                            if (category != null && category.Count() > 0)
                            {
                                db.tblPostCategories.RemoveRange(category);
                                db.SaveChanges();
                            }
                            

                            
                            if (request.mappedCategory != null && request.mappedCategory.Count > 0)
                            {
                                List<tblPostCategory> lstCategory = new List<tblPostCategory>();

                                foreach (var item in request.mappedCategory)
                                {
                                    var _tag = db.tblPostCategories.Where(x => x.UserPostId == _post.UserPostId && x.PostCategoryId == item.Id).FirstOrDefault();
                                    if (_tag == null)
                                    {
                                        // Ids of zero or below never create a category row.
                                        if (item.Id > 0)
                                        {
                                            tblPostCategory objCategory = new tblPostCategory();
                                            objCategory.UserPostId = _post.UserPostId;
                                            objCategory.PostCategoryId = item.Id;
                                            objCategory.IsDeleted = false;
                                            objCategory.CreatedDate = utcNow;
                                            lstCategory.Add(objCategory);
                                        }
                                    }

                                }

                                if (lstCategory.Count > 0)
                                {
                                    db.tblPostCategories.AddRange(lstCategory);
                                    db.SaveChanges();
                                }
                            }
                            // Existing tags whose user is not in the request are removed, and a
                            // null TaggedUsers removes every tag. Example: stored tags for users 5
                            // and 7 with a request for 7 and 9 removes 5, keeps 7 untouched, and
                            // adds 9 below.
                            var tagged = db.tblPostTaggedUsers.Where(x => x.fkUserPostId == _post.UserPostId).ToList();
                            if (tagged != null && tagged.Count() > 0)
                            {
                                db.tblPostTaggedUsers.RemoveRange(tagged.Where(x => request.TaggedUsers == null || !request.TaggedUsers.Any(u => u.Id == x.fkUserId)));
                                db.SaveChanges();
                            }


                            // A null or empty TaggedUsers skips adding and notifying altogether.
                            // By this point the removal above has already cleared the old tags.
                            if (request.TaggedUsers != null && request.TaggedUsers.Count > 0)
                            {

                                var _taggedUser = new List<tblPostTaggedUser>();
                                foreach (var item in request.TaggedUsers)
                                {
                                    var _tag = false;
                                    // tagged still holds the rows loaded before the removal, but
                                    // removed users are by definition absent from the request. A
                                    // match here therefore means a kept user, who gets no new row
                                    // and no notification.
                                    if (tagged != null && tagged.Count() > 0 && tagged.Any(x => x.fkUserId == item.Id))
                                    {
                                        _tag = true;
                                    }

                                    if (!_tag)
                                    {
                                        // A second check against the database. If a tag row for
                                        // this user and post exists, no row and no notification
                                        // are created.
                                        var existingTag = db.tblPostTaggedUsers.Where(x => x.fkUserPostId == _post.UserPostId && x.fkUserId == item.Id).FirstOrDefault();
                                        if (existingTag == null)
                                        {

                                            if (item.Id > 0)
                                            {
                                                tblPostTaggedUser objTaggedUser = new tblPostTaggedUser();
                                                objTaggedUser.fkUserPostId = _post.UserPostId;
                                                objTaggedUser.fkUserId = item.Id;
                                                objTaggedUser.isDeleted = false;
                                                objTaggedUser.isActive = true;
                                                _taggedUser.Add(objTaggedUser);

                                                // Notifications follow createUserPost: the badge is
                                                // the unread count, a push goes out only when
                                                // LikeTagGroupId allows it, and the row is stored
                                                // regardless. Unlike creation, no IsPublish or draft
                                                // check applies here.
                                                var postUser = new CommonMethods().GetUser(item.Id, RequestUser.UserId);
                                                if (RequestUser != null && postUser != null)
                                                {
                                                    bool _sendAndStore = false;


                                                    var lstTotalNotification = db.tblNotifications.Where(x => x.UserId == postUser.UserId && x.isRead == false).Count();

                                                    String _Unique_Key = CommonFunction.RandomString(10);

                                                    CommentNotification notification = new CommentNotification();
                                                    PushNotificationModel model = new PushNotificationModel();

                                                    if (postUser.LikeTagGroupId != (int)LikeTagGroup.OFF)
                                                    {
                                                        if (postUser.LikeTagGroupId == (int)Privacy.AnyOne)
                                                        {
                                                            _sendAndStore = true;
                                                        }
                                                        else if (postUser.LikeTagGroupId == (int)Privacy.FriendsOnly)
                                                        {
                                                            if (postUser.IsFriend)
                                                            {
                                                                _sendAndStore = true;
                                                            }
                                                        }
                                                    }

                                                    notification.badge = lstTotalNotification;
                                                    notification.ReceiverId = postUser.UserId;
                                                    notification.UniqueKey = _Unique_Key;
                                                    notification.alert = RequestUser.UserName + " Tagged you on a post.";
                                                    notification.pushType = (int)PushType.TaggedInPost;
                                                    notification.UserName = RequestUser.UserName;
                                                    notification.UserType = RequestUser.UserType;
                                                    notification.UserId = RequestUser.UserId;
                                                    notification.UserPostId = _post.UserPostId;
                                                    notification.ProfileImage = RequestUser.ProfileImage;
                                                    notification.FileUrl = _post.FileUrl;
                                                    notification.FileType = _post.FileType.Value;
                                                    notification.CreatedDate = utcNow;

                                                    NotificationJsonResponse<PushTypeTwo> response_json = new NotificationJsonResponse<PushTypeTwo>();
                                                    PushTypeTwo objStandard = JsonConvert.DeserializeObject<PushTypeTwo>(JsonConvert.SerializeObject(notification));
                                                    objStandard.UserPostId = _post.UserPostId;
                                                    response_json.aps = objStandard;
                                                    model.message = JsonConvert.SerializeObject(response_json);

                                                    notification.alert = "Tagged you on a post.";

                                                    model.deviceKey = postUser.DeviceToken;
                                                    model.deviceType = postUser.DeviceType;
                                                    if (_sendAndStore)
                                                    {
                                                        pushList.Add(model);
                                                    }

                                                    notificationData.Add(new tblNotification { senderId = RequestUser.UserId, UniqueId = _Unique_Key, IsDeleted = false, isRead = false, NotificationJson = JsonConvert.SerializeObject(notification), UserId = postUser.UserId, NotificationType = (int)PushType.TaggedInPost, CreatedDate = utcNow });

                                                }
                                            }


                                        }
                                    }

                                }

                                // New tag rows are written together; their notification rows are
                                // added separately below.
                                if (_taggedUser.Count > 0)
                                {
                                    db.tblPostTaggedUsers.AddRange(_taggedUser);
                                    db.SaveChanges();
                                }

                                // Pushes are handed off before the notification rows are saved and
                                // before Commit. Unlike creation, the notification rows are saved
                                // whether or not any push was queued.
                                if (pushList.Count > 0)
                                {
                                    new PushNotificationRepository().sendPushNotification(pushList);
                                    db.SaveChanges();
                                }
                                if (notificationData.Count > 0)
                                {
                                    db.tblNotifications.AddRange(notificationData);
                                    db.SaveChanges();
                                }

                            }
                            // Commit and the id assignment run only when the post was found.
                            // Otherwise the transaction is disposed with nothing saved.
                            ts.Commit();
                            response.UserPostId = _post.UserPostId;
                        }
                        return response;
                    }
                    catch (Exception ex)
                    {
                        ts.Rollback();
                        ex.Message.ErrorLog("UserPostRepository.cs", "updateUserPost", request);
                        throw ex;
                    }
                }
            }

        }

        /// <summary>
        /// Loads one post as seen by request.UserId through usp_GetUserFeedDetail and adds the
        /// viewer's saved-post state. Any failure, including a parse error in an XML column, is
        /// logged and becomes an empty PostDetailResponse instead of an exception.
        /// </summary>
        public PostDetailResponse getUserPostDetail(ResponseUserPostDetail request)
        {
            try
            {
                using (GalnoVoContext db = new GalnoVoContext())
                {
                    bool IsSaved = false;
                    bool isSavedFromChat = false;
                    // Any tblSavedPosts row for this user and post sets IsSaved. Its nullable
                    // IsSavedFromChat maps null to false.
                    var savedPost = db.tblSavedPosts.Where(x => x.UserId == request.UserId && x.UserPostId == request.UserPostId).FirstOrDefault();
                    if (savedPost != null)
                    {
                        IsSaved = true;
                        isSavedFromChat = savedPost.IsSavedFromChat.GetValueOrDefault();
                    }
                    // SqlQuery returns an enumerable, so this projection runs in memory and can
                    // call the private XML parsers and getPostFiles for each row. Null strings
                    // become "", the raw XML fields are cleared after parsing, and Files is read
                    // through a separate context. When the procedure returns no row, the result is
                    // an empty PostDetailResponse.
                    var _userPostResponse = db.Database.SqlQuery<PostDetailResponse>(" EXEC usp_GetUserFeedDetail @UserPostId,@UserId",
                           new SqlParameter("@UserPostId", request.UserPostId),new SqlParameter("@UserId",request.UserId)).Select(item => new PostDetailResponse
                           {
                               IsSaved = IsSaved,
                               IsFollowing = item.IsFollowing,
                               UserPostId = item.UserPostId,
                               UserId = item.UserId,
                               PostTitle = item.PostTitle != null ? item.PostTitle : "",
                               PostMessage = item.PostMessage != null ? item.PostMessage : "",
                               IsNotificationsOn = item.IsNotificationsOn,
                               FileType = item.FileType,
                               LikeCount = item.LikeCount,
                               CommentCount = item.CommentCount,
                               ReportedCount = item.ReportedCount,
                               ViewCount = item.ViewCount,
                               FirstName = item.FirstName != null ? item.FirstName : "",
                               LastName = item.LastName != null ? item.LastName : "",
                               ProfileImage = item.ProfileImage != null ? item.ProfileImage : "",
                               City = item.City != null ? item.City : "",
                               State = item.State != null ? item.State : "",
                               Country = item.Country != null ? item.Country : "",
                               ZipCode = item.ZipCode != null ? item.ZipCode : "",
                               UserName = item.UserName != null ? item.UserName : "",
                               attachment = item.attachment != null ? item.attachment : "",
                               UserType = item.UserType,
                               mylikeStatus = item.mylikeStatus,
                               mySaveStatus = item.mySaveStatus,
                               IsHide = item.IsHide,
                               IsDeleted = item.IsDeleted,
                               Url = item.Url,
                               IsPublish = item.IsPublish,
                               IsPrivate = item.IsPrivate,
                               DepartmentId = item.DepartmentId,
                               RequestStatus = item.RequestStatus,
                               mappedCategory = Categories(item.Categories),
                               feedcommentList = Comments(item.comment),
                               taggedTo = TaggedUsers(item.taggeduser),
                               Categories = String.Empty,
                               updateddate = item.updateddate,
                               comment = String.Empty,
                               taggeduser = String.Empty,
                               DepartmentList = Departments(item.Departments),
                               Departments = String.Empty,
                               isSavedFromChat = isSavedFromChat,
                               videoDuration=item.videoDuration,
                               Files = getPostFiles(item.UserPostId)

                           }).FirstOrDefault() ?? new PostDetailResponse();

                    return _userPostResponse;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ErrorLog("UserPostRepository.cs", "getUserPostDetail", request);
                return new PostDetailResponse();
            }
        }

        /// <summary>
        /// Reads every attachment row of one post through its own context. Null type, duration,
        /// height and width become 0. Any exception yields an empty list instead of propagating.
        /// </summary>
        public List<PostFile> getPostFiles(long userPostId)
        {
            try
            {
                var attachment = new List<PostFile>();
                using (GalnoVoContext db = new GalnoVoContext())
                {
                    var postAttachment = db.Database.SqlQuery<tblUserPostAttachment>("select * from tblUserPostAttachment where UserPostId=@id", new SqlParameter("id", userPostId)).ToList();
                    if (postAttachment != null)
                    {
                        foreach (var item in postAttachment)
                        {
                            var newAttachment = new PostFile();
                            newAttachment.FileType = item.AttachmentType.GetValueOrDefault();
                            newAttachment.videoDuration = item.AttachmentDuration.GetValueOrDefault();
                            newAttachment.FileHeight = item.AttachmentFileHeight.GetValueOrDefault();
                            newAttachment.FileWidth = item.AttachmentFileWidth.GetValueOrDefault();
                            newAttachment.FileUrl = item.AttachmentUrl;
                            attachment.Add(newAttachment);

                        }
                    }
                    // The list is empty when the post has no attachment rows.
                    return attachment;
                }
            }
            catch (Exception)
            {
                return new List<PostFile>();
            }
        }

        /// <summary>
        /// Pages through users for request.UserId via usp_GetUsersList, filtered by SearchText,
        /// with the page size from AppConstant.PageSize. A PageNo of 0 becomes 1, and that change
        /// is written back into the request object. Department XML becomes DepartmentList,
        /// DepartmentId is reset to 0, and errors are logged and rethrown.
        /// </summary>
        public List<ResponseTaggedUsers> userList(RequestTaggedUsers request)
        {
            List<ResponseTaggedUsers> _followedUsers = new List<ResponseTaggedUsers>();
            using (GalnoVoContext db = new GalnoVoContext())
            {
                try
                {
                    int PageSize = AppConstant.PageSize;
                    if (request.PageNo == 0)
                    {
                        request.PageNo = 1;
                    }

                    _followedUsers = db.Database.SqlQuery<ResponseTaggedUsers>(" EXEC usp_GetUsersList @userId,@SearchText,@pageSize,@pageNo",
                        new SqlParameter("@userId", request.UserId),
                        new SqlParameter("@SearchText", request.SearchText), new SqlParameter("@pageSize", PageSize), new SqlParameter("@pageNo", request.PageNo)).Select(x => new ResponseTaggedUsers
                        {
                            City = x.City,
                            Country = x.Country,
                            FirstName = x.FirstName,
                            LastName = x.LastName,
                            Messaging = x.Messaging,
                            PhotoTagging = x.PhotoTagging,
                            ProfileImage = x.ProfileImage,
                            RequestStatus = x.RequestStatus,
                            IsFriend = x.IsFriend,
                            IsProfessional = x.IsProfessional,
                            State = x.State,
                            UserId = x.UserId,
                            UserName = x.UserName,
                            zipCode = x.zipCode,
                            DepartmentId = 0,
                            DepartmentList = Departments(x.Departments),
                            Departments = String.Empty
                        }).ToList();
                    return _followedUsers;
                }
                catch (Exception ex)
                {
                    ex.Message.ErrorLog("UserPostRepository.cs", "userList", request);
                    throw ex;
                }
            }
        }


        /// <summary>
        /// Paging, mapping and error handling match userList, but the rows come from
        /// usp_GetChatUsersList.
        /// </summary>
        public List<ResponseTaggedUsers> chatUserList(RequestTaggedUsers request)
        {
            List<ResponseTaggedUsers> _followedUsers = new List<ResponseTaggedUsers>();
            using (GalnoVoContext db = new GalnoVoContext())
            {
                try
                {
                    int PageSize = AppConstant.PageSize;
                    if (request.PageNo == 0)
                    {
                        request.PageNo = 1;
                    }

                    _followedUsers = db.Database.SqlQuery<ResponseTaggedUsers>(" EXEC usp_GetChatUsersList @userId,@SearchText,@pageSize,@pageNo",
                        new SqlParameter("@userId", request.UserId),
                        new SqlParameter("@SearchText", request.SearchText), new SqlParameter("@pageSize", PageSize), new SqlParameter("@pageNo", request.PageNo)).Select(x => new ResponseTaggedUsers
                        {
                            City = x.City,
                            Country = x.Country,
                            FirstName = x.FirstName,
                            LastName = x.LastName,
                            Messaging = x.Messaging,
                            PhotoTagging = x.PhotoTagging,
                            ProfileImage = x.ProfileImage,
                            RequestStatus = x.RequestStatus,
                            IsFriend = x.IsFriend,
                            IsProfessional = x.IsProfessional,
                            State = x.State,
                            UserId = x.UserId,
                            UserName = x.UserName,
                            zipCode = x.zipCode,
                            DepartmentId = 0,
                            DepartmentList = Departments(x.Departments),
                            Departments = String.Empty
                        }).ToList();
                    return _followedUsers;
                }
                catch (Exception ex)
                {
                    ex.Message.ErrorLog("UserPostRepository.cs", "userList", request);
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Records a report and raises the post's ReportedCount by one in a single SaveChanges.
        /// Each call adds another report row and another increment, even from the same user. When
        /// the post does not exist, nothing is saved and isSuccess is not set.
        /// </summary>
        public CommonCommentResponse reportPost(RequestReportPost request)
        {
            CommonCommentResponse response = new CommonCommentResponse();
            using (GalnoVoContext db = new GalnoVoContext())
            {
                using (System.Data.Entity.DbContextTransaction ts = db.Database.BeginTransaction())
                {
                    try
                    {
                        tblReportOnPost report = new tblReportOnPost();

                        report.IsDeleted = false;
                        report.UserPostId = request.UserPostId;
                        report.UserId = request.UserId;
                        report.ReportText = (request.reason);
                        // The report is stamped with the server clock, while post creation uses
                        // the request's date.
                        report.CreatedDate = DateTime.UtcNow;

                        var tblUserPost = db.tblUserPosts.Where(x => x.UserPostId == request.UserPostId).FirstOrDefault();
                        if (tblUserPost != null)
                        {
                            tblUserPost.ReportedCount = tblUserPost.ReportedCount + 1;
                            db.tblReportOnPosts.Add(report);
                            db.SaveChanges();
                            ts.Commit();
                            response.isSuccess = true;
                        }

                        return response;
                    }
                    catch (Exception ex)
                    {
                        ts.Rollback();
                        ex.Message.ErrorLog("UserPostRepository.cs", "ReportPost", request);
                        throw ex;
                    }
                }
            }
        }

        /// <summary>
        /// Soft delete: the row stays, with IsDeleted set and IsActive cleared. Only a post whose
        /// UserId matches request.UserId is affected; otherwise nothing is written and isSuccess is
        /// not set.
        /// </summary>
        public CommonCommentResponse deletePost(RequestPostCommonModel request)
        {
            CommonCommentResponse response = new CommonCommentResponse();
            using (GalnoVoContext db = new GalnoVoContext())
            {
                using (System.Data.Entity.DbContextTransaction ts = db.Database.BeginTransaction())
                {
                    try
                    {
                        var _post = db.tblUserPosts.Where(x => x.UserId == request.UserId && x.UserPostId == request.UserPostId).FirstOrDefault();
                        if (_post != null)
                        {
                            _post.UpdatedDate = DateTime.UtcNow;
                            _post.IsDeleted = true;
                            _post.IsActive = false;
                            db.SaveChanges();
                            ts.Commit();
                            response.isSuccess = true;
                        }

                        return response;
                    }
                    catch (Exception ex)
                    {
                        ts.Rollback();
                        ex.Message.ErrorLog("UserPostRepository.cs", "ReportPost", request);
                        throw ex;
                    }
                }
            }
        }

        /// <summary>
        /// Pages through the users tagged in a post via usp_GetFeedTaggedUsers. The procedure rows
        /// are mapped directly, and each row's Departments XML is parsed inline in the same format
        /// as the Departments helper.
        /// </summary>
        public List<ResponseTaggedUsers> getFeedTaggedUserList(RequestLikedUser request)
        {
            List<ResponseTaggedUsers> _Users = new List<ResponseTaggedUsers>();

            using (GalnoVoContext db = new GalnoVoContext())
            {
                try
                {
                    int PageSize = AppConstant.PageSize;
                    if (request.PageNo == 0)
                    {
                        request.PageNo = 1;
                    }

                    // EXEC parameters are positional, so their order in this text decides which
                    // procedure argument each value fills. Here searchText comes last, while the
                    // liked-user list passes it third.
                    _Users = db.Database.SqlQuery<ResponseTaggedUsers>(" EXEC usp_GetFeedTaggedUsers @UserId,@UserPostId,@pageSize,@pageNo,@searchText",
                        new SqlParameter("@UserId", request.UserId),
                        new SqlParameter("@UserPostId", request.UserPostId),
                        new SqlParameter("@pageSize", PageSize),
                        new SqlParameter("@pageNo", request.PageNo),
                        new SqlParameter("@searchText", request.SearchText)
                        ).ToList();

                    // A row with empty Departments, or with XML that yields no entries, keeps
                    // whatever DepartmentList the query mapping gave it.
                    foreach (var item in _Users)
                    {
                        if (!string.IsNullOrEmpty(item.Departments))
                        {
                            // The XML is expected as a Departments root holding DepartmentId
                            // elements, each with a nested DepartmentId value. A non-numeric value
                            // makes Convert.ToInt32 throw, and the catch logs and rethrows it.
                            var xml = System.Xml.Linq.XDocument.Parse((item.Departments));
                            var departments = xml.Element("Departments").Elements("DepartmentId").Select(x =>
                            new DepartmentList
                            {
                                DepartmentId = Convert.ToInt32(x.Element("DepartmentId").Value),
                            }).ToList();
                            if ((departments != null && departments.Count > 0))
                            {
                                item.DepartmentList = departments;
                            }

                        }
                    }

                    return _Users;
                }
                catch (Exception ex)
                {
                    ex.Message.ErrorLog("UserPostRepository.cs", "getFeedTaggedUserList", request);
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Saves or unsaves a post for request.UserId. The first call for a user and post creates
        /// an active saved row; later calls set IsDeleted from IsSave and refresh IsSavedFromChat.
        /// An unknown post writes nothing and leaves isSuccess unset.
        /// </summary>
        public CommonCommentResponse saveFeed(RequestSaveUserPost request)
        {
            CommonCommentResponse response = new CommonCommentResponse();
            using (GalnoVoContext db = new GalnoVoContext())
            {
                using (System.Data.Entity.DbContextTransaction ts = db.Database.BeginTransaction())
                {
                    try
                    {
                        var post = db.tblUserPosts.Where(x => x.UserPostId == request.UserPostId).FirstOrDefault();
                        if (post != null)
                        {
                            var utcnow = DateTime.UtcNow;
                            // The lookup key includes PostByUserId taken from the post itself, so
                            // a saved row is matched on post, saver and post author.
                            tblSavedPost objSaved = db.tblSavedPosts.Where(x => x.UserPostId == request.UserPostId && x.UserId == request.UserId && x.PostByUserId == post.UserId).FirstOrDefault();
                            if (objSaved == null)
                            {
                                tblSavedPost save = new tblSavedPost();
                                save.CreatedDate = utcnow;
                                save.IsDeleted = false;
                                save.PostByUserId = post.UserId;
                                save.UserId = request.UserId;
                                save.UserPostId = request.UserPostId;
                                save.PostMessage = post.PostTitle;
                                save.UpdatedDate = utcnow;
                                save.IsSavedFromChat = request.IsSavedFromChat;

                                db.tblSavedPosts.Add(save);
                                db.SaveChanges();
                            }
                            else
                            {
                                // IsSave true clears IsDeleted, saving the post again; IsSave
                                // false sets it, unsaving the post.
                                objSaved.IsDeleted = !request.IsSave;
                                objSaved.IsSavedFromChat = request.IsSavedFromChat;
                                objSaved.UpdatedDate = utcnow;
                                
                                db.SaveChanges();
                            }

                            ts.Commit();
                            response.isSuccess = true;
                        }
                        return response;
                    }
                    catch (Exception ex)
                    {
                        ts.Rollback();
                        ex.Message.ErrorLog("UserPostRepository.cs", "saveFeed", request);
                        throw ex;
                    }
                }
            }
        }

        /// <summary>
        /// Pages through the users who liked a post via usp_GetPostLikedUserList. The PageNo
        /// default and the inline Departments parsing match getFeedTaggedUserList.
        /// </summary>
        public List<ResponseTaggedUsers> postLikedUserList(RequestLikedUser request)
        {
            List<ResponseTaggedUsers> _Users = new List<ResponseTaggedUsers>();

            using (GalnoVoContext db = new GalnoVoContext())
            {
                try
                {
                    int PageSize = AppConstant.PageSize;
                    if (request.PageNo == 0)
                    {
                        request.PageNo = 1;
                    }

                    _Users = db.Database.SqlQuery<ResponseTaggedUsers>(" EXEC usp_GetPostLikedUserList @UserPostId,@UserId,@SearchText,@PageSize,@PageNo",
                        new SqlParameter("@UserPostId", request.UserPostId), new SqlParameter("@UserId", request.UserId),
                        new SqlParameter("@SearchText", request.SearchText), new SqlParameter("@PageSize", PageSize), new SqlParameter("@PageNo", request.PageNo)).ToList();

                    foreach (var item in _Users)
                    {
                        if (!string.IsNullOrEmpty(item.Departments))
                        {
                            var xml = System.Xml.Linq.XDocument.Parse((item.Departments));
                            var departments = xml.Element("Departments").Elements("DepartmentId").Select(x =>
                            new DepartmentList
                            {
                                DepartmentId = Convert.ToInt32(x.Element("DepartmentId").Value),
                            }).ToList();
                            if ((departments != null && departments.Count > 0))
                            {
                                item.DepartmentList = departments;
                            }

                        }
                    }

                    return _Users;
                }
                catch (Exception ex)
                {
                    ex.Message.ErrorLog("UserPostRepository.cs", "getPostLikedUserList", request);
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Counts a view once per user and post. The first call adds a tblPostViews row and raises
        /// ViewCount; later calls change nothing. Example: ViewCount 10 on a first view becomes 11
        /// and viewCounts returns 11; a repeat view leaves isSuccess and viewCounts unset.
        /// </summary>
        public ResponseMarkedView markViewed(RequestPostCommonModel request)
        {
            ResponseMarkedView response = new ResponseMarkedView();
            using (GalnoVoContext db = new GalnoVoContext())
            {
                using (System.Data.Entity.DbContextTransaction ts = db.Database.BeginTransaction())
                {
                    try
                    {
                        var _post = db.tblUserPosts.Where(x => x.UserPostId == request.UserPostId).FirstOrDefault();

                        if (_post != null)
                        {
                            var isAlreadyViewed = db.tblPostViews.Where(x => x.UserPostId == request.UserPostId && x.ViewedBy == request.UserId).FirstOrDefault();
                            if (isAlreadyViewed == null)
                            {
                                var utcnow = DateTime.UtcNow;
                                tblPostView view = new tblPostView();
                                view.UserPostId = request.UserPostId;
                                view.ViewedBy = request.UserId;
                                view.isDelete = false;
                                view.createdDate = utcnow;
                                view.updatedDate = utcnow;
                                db.tblPostViews.Add(view);

                                // The view row and the new count go out in one SaveChanges inside
                                // the transaction, so they are stored together or not at all.
                                var viewCounts = _post.ViewCount.Value + 1;
                                _post.ViewCount = viewCounts;
                                db.SaveChanges();
                                ts.Commit();
                                response.isSuccess = true;
                                response.viewCounts = viewCounts;
                            }
                        }
                        return response;
                    }
                    catch (Exception ex)
                    {
                        ts.Rollback();
                        ex.Message.ErrorLog("UserPostRepository.cs", "viewUserPost", request);
                        throw ex;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first row of usp_GetPostSharable for the post, with Caption taken from the
        /// chat message of the request. Exceptions are rethrown without logging.
        /// </summary>
        public ResponsePostChat sharablePost(ChatModel request)
        {
            ResponsePostChat response = new ResponsePostChat();
            try
            {
                using(var entity = new GalnoVoContext())
                {

                    response = entity.Database.SqlQuery<ResponsePostChat>("EXEC usp_GetPostSharable @UserPostId", new SqlParameter("@UserPostId", request.UserPostId)).FirstOrDefault();
                    response.Caption = request.message;

                }
                return response;
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Builds one home-feed page for req.userId. usp_GetHomeScreenFeeds supplies the rows, one
        /// further query loads all their attachments at once, and the rows become Feed objects. On
        /// an exception the error is logged and the object is returned as filled so far; userId and
        /// feeds stay unset when the failure comes before the end.
        /// </summary>
        public RootEventObject getuserfeed(FeedRequest req)
        {
            var UserId = req.userId;
            int page = req.pageNo;
            var RowspPage = AppConstant.PageSize;
            RootEventObject list = new RootEventObject();
            try
            {
                using (GalnoVoContext db = new GalnoVoContext())
                {
                    // The page number is passed as given, without the 0-to-1 default that the user
                    // lists apply.
                    List<UserFeedViewModel> _userFeedResponse =
                        db.Database.SqlQuery<UserFeedViewModel>("EXEC usp_GetHomeScreenFeeds @userId,@page,@RowspPage",
                        new SqlParameter("userId", UserId), new SqlParameter("page", page), new SqlParameter("RowspPage", RowspPage)).ToList();

                    List<tblUserPostAttachment> attachments = new List<tblUserPostAttachment>();
                    // Builds a comma-separated list from the numeric UserPostIds. Example: rows
                    // for posts 12, 12 and 15 give "12,12,15", used as IN (12,12,15). With no rows
                    // the string stays empty and the attachment query is skipped.
                    String postIds = "";
                    foreach (var item in _userFeedResponse)
                    {
                        if (postIds == "")
                        {
                            postIds = item.UserPostId.ToString();
                        }
                        else
                        {
                            postIds = postIds + "," + item.UserPostId.ToString();
                        }
                    }

                    if (postIds != "")
                    {
                        String query = "select * from tblUserPostAttachment where UserPostId IN (" + postIds + ")";
                        attachments = db.Database.SqlQuery<tblUserPostAttachment>(query).ToList();
                    }

                    List<Feed> lstFeed = new List<Feed>();
                    // The -1 start value guarantees that the first row opens a new Feed.
                    long userPostId = -1;
                    Feed objfeed = null;

                    foreach (var item in _userFeedResponse)
                    {
                        // A new Feed starts only when UserPostId differs from the previous row's,
                        // so consecutive rows for one post produce a single Feed built from the
                        // first of them. Rows for the same post separated by another post would
                        // produce two feeds.
                        if (item.UserPostId != userPostId)
                        {
                            userPostId = item.UserPostId;

                            objfeed = new Feed();
                            objfeed.IsFollowing = item.IsFollowing;
                            objfeed.UserPostId = item.UserPostId;
                            objfeed.UserId = item.UserId;
                            objfeed.PostTitle = item.PostTitle != null ? item.PostTitle : "";
                            objfeed.PostMessage = item.PostMessage != null ? item.PostMessage : "";
                            objfeed.FileType = item.FileType;
                            objfeed.mylikeStatus = item.mylikeStatus;
                            objfeed.mySaveStatus = item.mySaveStatus;
                            objfeed.LikeCount = item.LikeCount;
                            objfeed.CommentCount = item.CommentCount;
                            objfeed.ReportedCount = item.ReportedCount;
                            objfeed.ViewCount = item.ViewCount;
                            objfeed.FirstName = item.FirstName != null ? item.FirstName : "";
                            objfeed.LastName = item.LastName != null ? item.LastName : "";
                            objfeed.UserType = item.UserType;
                            objfeed.Url = item.Url;
                            objfeed.ProfileImage = item.ProfileImage != null ? item.ProfileImage : "";
                            objfeed.City = item.City != null ? item.City : "";
                            objfeed.State = item.State != null ? item.State : "";
                            objfeed.Country = item.Country != null ? item.Country : "";
                            objfeed.ZipCode = item.ZipCode != null ? item.ZipCode : "";
                            objfeed.UserName = item.UserName != null ? item.UserName : "";
                            // An empty attachment string falls back to FileUrl and then to ""; any
                            // other attachment value is kept.
                            objfeed.attachment = item.attachment != "" ? item.attachment : (item.FileUrl != null ? item.FileUrl : "");
                            objfeed.updateddate = item.UpdatedDate;
                            objfeed.DepartmentId = item.DepartmentId;
                            objfeed.IsPublish = item.IsPublish;
                            objfeed.IsPrivate = item.IsPrivate;
                            objfeed.IsNotificationsOn = item.IsNotificationsOn;
                            objfeed.mappedCategory = Categories(item.Categories);
                            objfeed.feedcommentList = Comments(item.comment);
                            objfeed.taggedTo = TaggedUsers(item.taggeduser);
                            objfeed.DepartmentList = Departments(item.Departments);
                            objfeed.videoDuration = item.videoDuration;

                            // Attachments from the single batched query are matched to each post
                            // in memory by id. A post with none gets an empty Files list.
                            if (attachments != null)
                            {
                                var attachment = new List<PostFile>();
                                foreach (var postAttachment in attachments.Where(x => x.UserPostId == objfeed.UserPostId))
                                {
                                    var newAttachment = new PostFile();
                                    newAttachment.FileType = postAttachment.AttachmentType.GetValueOrDefault();
                                    newAttachment.FileUrl = postAttachment.AttachmentUrl;
                                    newAttachment.videoDuration = postAttachment.AttachmentDuration.GetValueOrDefault();
                                    newAttachment.FileHeight =postAttachment.AttachmentFileHeight.GetValueOrDefault();
                                    newAttachment.FileWidth = postAttachment.AttachmentFileWidth.GetValueOrDefault();
                                    attachment.Add(newAttachment);

                                }
                                objfeed.Files = attachment;
                            }

                            lstFeed.Add(objfeed);
                        }
                    }

                    // These fields are set only after every row has been processed without an
                    // exception.
                    list.userId = UserId;
                    list.feeds = lstFeed;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ErrorLog("UserPostController.cs", "GetAllUserFeed", req);
            }

            return list;
        }

        /// <summary>
        /// Deletes one notification that belongs to request.UserId. For a follow request, the
        /// follow rows from the sender to the receiver are removed first, so deleting the
        /// notification also removes the follow it refers to. No transaction joins the two
        /// SaveChanges calls.
        /// </summary>
        public DeleteNotificationResponse DeleteNotification(DeleteNotificationRequest request)
        {
            DeleteNotificationResponse DeleteResponse = new DeleteNotificationResponse();

            using (GalnoVoContext db = new GalnoVoContext())
            {
                try
                {
                    // The row is found only when both UserId and pkId match.
                    var tblnotification = db.tblNotifications.Where(x => x.UserId == request.UserId && x.pkId == request.NotificationId).FirstOrDefault();
                    if (tblnotification != null)
                    {
                        // For a follow request, senderId is the follower and UserId the followed
                        // account, which matches FollowByUserId and UserId in tblFollows.
                        if (tblnotification.NotificationType == (int)PushType.FollowRequest)
                        {
                            var NotificationFollowData = db.tblFollows.Where(x => x.FollowByUserId == tblnotification.senderId && x.UserId == tblnotification.UserId).ToList();
                            db.tblFollows.RemoveRange(NotificationFollowData);
                            db.SaveChanges();
                        }
                    }
                    db.tblNotifications.Remove(tblnotification);
                    db.SaveChanges();
                    DeleteResponse.IsSuccess = true;
                    DeleteResponse.Message = "Notification is deleted.";
                    return DeleteResponse;
                }
                catch (Exception ex)
                {
                    DeleteResponse.IsSuccess = false;
                    ex.Message.ErrorLog("UserPostRepository.cs", "DeleteNotification", request);
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Adds a block from request.UserId to BlockedUserId when none exists yet. A BlockedUserId
        /// of 0 is answered with a prompt message; an existing block reports success with a message
        /// and writes nothing.
        /// </summary>
        public BlockUserResponse BlockUser(BlockUserRequest request)
        {
            BlockUserResponse BlockUser = new BlockUserResponse();
            var utcNow = DateTime.UtcNow;

            using (GalnoVoContext db = new GalnoVoContext())
            {
                try
                {
                    // The existence check runs only for a positive id. A pair that is already
                    // stored makes this condition false, and control falls through to the last
                    // branch.
                    if (request.BlockedUserId > 0 && !db.tblBlockedUsers.Any(x => x.UserId == request.UserId && x.BlockedUserId == request.BlockedUserId))
                    {
                        tblBlockedUser tblblocked = new tblBlockedUser();
                        tblblocked.UserId = request.UserId;
                        tblblocked.BlockedUserId = request.BlockedUserId;
                        tblblocked.CreatedDate = utcNow;
                        tblblocked.UpdatedDate = utcNow;
                        db.tblBlockedUsers.Add(tblblocked);
                        db.SaveChanges();
                        BlockUser.IsSuccess = true;
                        BlockUser.Message = "User is blocked.";
                    }
                    else if (request.BlockedUserId == 0)
                    {
                        BlockUser.IsSuccess = false;
                        BlockUser.Message = "Please select a user.";
                    }
                    else
                    {
                        BlockUser.IsSuccess = true;
                        BlockUser.Message = "User is alredy blocked.";
                    }
                    return BlockUser;
                }
                catch (Exception ex)
                {
                    BlockUser.IsSuccess = false;
                    ex.Message.ErrorLog("UserPostRepository.cs", "BlockUser", request);
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Removes the follow row in which FollowerUserId follows request.UserId. A positive id
        /// with no such row leaves IsSuccess and Message unset, and an id of 0 returns a prompt
        /// message.
        /// </summary>
        public BlockUserResponse RemoveFollower(RemoveFolloerRequest request)
        {
            BlockUserResponse BlockUser = new BlockUserResponse();

            using (GalnoVoContext db = new GalnoVoContext())
            {
                try
                {
                    if (request.FollowerUserId > 0)
                    {
                        var getFollower = db.tblFollows.Where(x => x.FollowByUserId == request.FollowerUserId && x.UserId == request.UserId).FirstOrDefault();
                        if (getFollower != null)
                        {
                            db.tblFollows.Remove(getFollower);
                            db.SaveChanges();
                            BlockUser.IsSuccess = true;
                            BlockUser.Message = "Follower removed successfully.";
                        }
                    }
                    else if (request.FollowerUserId == 0)
                    {
                        BlockUser.IsSuccess = false;
                        BlockUser.Message = "Please select a user.";
                    }
                    else
                    {
                        BlockUser.IsSuccess = true;
                        BlockUser.Message = "User is alredy unfollowed.";
                    }
                    return BlockUser;
                }
                catch (Exception ex)
                {
                    BlockUser.IsSuccess = false;
                    ex.Message.ErrorLog("UserPostRepository.cs", "RemoveFollower", request);
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Deletes the block row from request.UserId to BlockedUserId if it exists. Both outcomes
        /// report IsSuccess true, each with its own message.
        /// </summary>
        public BlockUserResponse UnBlockUser(BlockUserRequest request)
        {
            BlockUserResponse BlockUser = new BlockUserResponse();

            using (GalnoVoContext db = new GalnoVoContext())
            {
                try
                {
                    var getblockedUser = db.tblBlockedUsers.Where(x => x.UserId == request.UserId && x.BlockedUserId == request.BlockedUserId).FirstOrDefault();
                    if (getblockedUser != null)
                    {
                        db.tblBlockedUsers.Remove(getblockedUser);
                        db.SaveChanges();
                        BlockUser.IsSuccess = true;
                        BlockUser.Message = "User is Unblocked.";
                    }
                    else
                    {
                        BlockUser.IsSuccess = true;
                        BlockUser.Message = "User is alredy unblocked.";
                    }
                    return BlockUser;
                }
                catch (Exception ex)
                {
                    BlockUser.IsSuccess = false;
                    ex.Message.ErrorLog("UserPostRepository.cs", "UnBlockUser", request);
                    throw ex;
                }
            }
        }

        #region Json Xml Method

        /// <summary>
        /// Parses the tagged-user XML column: a parentNode root with row elements whose userID,
        /// UserName, UserType and profileImage children fill SharedUser. Null or empty input
        /// returns an empty list. A non-numeric id or type makes Convert throw, and the exception
        /// reaches the caller's catch.
        /// </summary>
        private List<SharedUser> TaggedUsers(string taggeduser)
        {
            var taggedTo = new List<SharedUser>();

            if (!String.IsNullOrEmpty(taggeduser))
            {
                var xml = System.Xml.Linq.XDocument.Parse(taggeduser);
                var taggedUsers = xml.Element("parentNode").Elements("row").Select(element =>
                new SharedUser
                {
                    UserId = Convert.ToInt64(element.Element("userID").Value),
                    UserName = element.Element("UserName").Value != null ? element.Element("UserName").Value : "",
                    UserType = Convert.ToInt32(element.Element("UserType").Value),
                    tagToProfileImage = element.Element("profileImage").Value != null ? element.Element("profileImage").Value : "",
                }).ToList();
                if (taggedUsers != null && taggedUsers.Count > 0)
                {
                    taggedTo = taggedUsers;
                }

            }

            return taggedTo;
        }

        /// <summary>
        /// Parses the comment XML column, which uses the same parentNode and row layout, into
        /// Comments. CommentId and userID stay strings. CreatedDate goes through Convert.ToDateTime
        /// with the current culture, so an unreadable date throws to the caller.
        /// </summary>
        private List<Comments> Comments(string comment)
        {
            var comments = new List<Comments>();
            if (!String.IsNullOrEmpty(comment))
            {
                var xml = System.Xml.Linq.XDocument.Parse(comment);
                var parsedComments = xml.Element("parentNode").Elements("row").Select(element =>
                new Comments
                {
                    commentId = element.Element("CommentId").Value != null ? element.Element("CommentId").Value : "",
                    commentedId = element.Element("userID").Value != null ? element.Element("userID").Value : "",
                    createdDate = Convert.ToDateTime(element.Element("CreatedDate").Value),
                    comment = element.Element("CommentText").Value != null ? element.Element("CommentText").Value : "",
                    commentedBy = element.Element("UserName").Value != null ? element.Element("UserName").Value : "",
                    commentUserImage = element.Element("profileImage").Value != null ? element.Element("profileImage").Value : "",
                }).ToList();
                if (parsedComments != null && parsedComments.Count > 0)
                {
                    comments = parsedComments;
                }
            }
            return comments;
        }

        /// <summary>
        /// Reads category ids from a Categories root whose CategoryId elements each hold a
        /// PostCategoryId child. Null or empty input returns an empty list. The result fills
        /// mappedCategory in the detail and feed responses.
        /// </summary>
        private List<RequestCommonList> Categories(string Category)
        {
            var categoryIds = new List<RequestCommonList>();
            if (!String.IsNullOrEmpty(Category))
            {
                var xml = System.Xml.Linq.XDocument.Parse((Category));
                var categories = xml.Element("Categories").Elements("CategoryId").Select(x =>
                new RequestCommonList
                {
                    Id = Convert.ToInt32(x.Element("PostCategoryId").Value),
                }).ToList();
                if ((categories != null && categories.Count > 0))
                {
                    categoryIds = categories;
                }

            }
            return categoryIds;
        }

        /// <summary>
        /// Reads department ids from a Departments root whose DepartmentId elements each hold a
        /// nested DepartmentId child. Null or empty input returns an empty list. The user lists,
        /// the detail view and the home feed use it.
        /// </summary>
        private List<DepartmentList> Departments(string department)
        {
            var departments = new List<DepartmentList>();
            if (!String.IsNullOrEmpty(department))
            {
                var xml = System.Xml.Linq.XDocument.Parse((department));
                var _departments = xml.Element("Departments").Elements("DepartmentId").Select(x =>
                new DepartmentList
                {
                    DepartmentId = Convert.ToInt32(x.Element("DepartmentId").Value),
                }).ToList();
                if ((_departments != null && _departments.Count > 0))
                {
                    departments = _departments;
                }

            }

            return departments;
        }
        #endregion Json Xml Method
    }
}
