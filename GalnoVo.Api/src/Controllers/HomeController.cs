/*
 * Builds an MVC page listing sample push-notification payloads, and serves two simple views.
 * NotificationMatrix walks the numbers 1 to 8. For each number that matches a NotificationType
 * value, it fills a payload object with fixed sample data, wraps it in NotificationJsonResponse
 * under its aps member, serializes that with Json.NET and adds a row to the model list. Each row
 * holds a title, that JSON and a use-case note. Index sets only a page title. ChatRoom looks up
 * one user through ChatRepository and hands the id and name to its view through ViewBag.
 */
using GalnoVo.Common.Model;
using GalnoVo.Common.Model.Chat;
using GalnoVo.Common.Utilities;
using GalnoVo.Infrastructure.Repository.Chat;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;

namespace GalnoVo.Api.Controllers
{
    /// <summary>
    /// MVC controller with no fields, so each action builds its view data from scratch on every
    /// request.
    /// </summary>
    public class HomeController : Controller
    {
        /// <summary>
        /// Sets the page title in ViewBag and renders the default view with no model.
        /// </summary>
        public ActionResult Index()
        {
            ViewBag.Title = "Home Page";
            return View();
        }

        /// <summary>
        /// Returns the notification rows as the view model. Rows come out in ascending order of
        /// their NotificationType number, because the loop counts upward and each branch appends at
        /// most one row per pass. A type whose number lies outside 1 to 8 gets no row, and a number
        /// that matches no type adds nothing.
        /// </summary>
        public ActionResult NotificationMatrix()
        {
            // Sample sender and receiver values shared by the branches that build
            // FollowFriendNotification payloads; userType holds the numeric UserType.USER value.
            List<NotificationList> notificationLists = new List<NotificationList>();
            int userType = Convert.ToInt32(UserType.USER);
            long senderUserId = 1;
            long receiverUserId = 1;
            string image = "";

            // Sample sender used by the CommentNotification branches. Its UserType is
            // Professional, unlike userType above, so the TAG and COMMENT rows, which read
            // user.UserType, carry a different user type in their JSON than the other rows.
            Infrastructure.tblUser user = new Infrastructure.tblUser();
            user.UserId = 1;
            user.UserName = "GalnoVo";
            user.ProfileImage = "";
            user.UserType = (int)UserType.Professional;


            // Each pass compares i with every type below, and the checks are separate ifs rather
            // than else-ifs. If two types shared a number, both rows would be added in the same
            // pass.
            for (int i = 1; i <= 8; i++)
            {
                if (i == (int)NotificationType.CONNECTION_REQUEST)
                {
                    FollowFriendNotification action = new FollowFriendNotification();
                    action.alert = "Would like to follow you.";
                    action.pushType = (int)NotificationType.CONNECTION_REQUEST;
                    action.ReceiverId = receiverUserId;
                    // Only this row gets a fresh ten-character key from
                    // CommonFunction.RandomString on every page load. The other rows use fixed
                    // literal keys, so their JSON stays the same between loads apart from
                    // CreatedDate.
                    action.UniqueKey = CommonFunction.RandomString(10);
                    action.UserName = "GalnoVo";
                    action.UserType = userType;
                    action.UserId = senderUserId;
                    action.ProfileImage = image;
                    // CreatedDate is taken in UTC while the page is being built, so every sample
                    // shows the current time rather than a stored one.
                    action.CreatedDate = System.DateTime.UtcNow;

                    // The payload sits under the aps member of the wrapper, and the wrapper is
                    // what gets serialized, so the JSON shown is the whole envelope and not just
                    // the payload.
                    NotificationJsonResponse<FollowFriendNotification> jsonResponse = new NotificationJsonResponse<FollowFriendNotification>();
                    jsonResponse.aps = action;

                    NotificationList notificationList = new NotificationList();
                    notificationList.Title = "Friend Request";
                    notificationList.Json = JsonConvert.SerializeObject(jsonResponse);
                    // PushType is set from i, which inside this branch equals the NotificationType
                    // value, so it matches pushType inside the JSON.
                    notificationList.PushType = i;
                    notificationList.UseCase = "Go to the profile screen of request sender by tapping on their image.";
                    notificationLists.Add(notificationList);
                }
                // Post-liked sample: a CommentNotification that also carries a file URL and an
                // IMAGE file type. Its sender fields come from the sample user object instead of
                // the loose variables.
                if (i == (int)NotificationType.POSTLIKED)
                {
                    CommentNotification comment = new CommentNotification();
                    comment.alert = "Liked your post.";
                    comment.pushType = (int)NotificationType.POSTLIKED;
                    comment.ReceiverId = receiverUserId;
                    comment.UniqueKey = "RBB71RCUUH";
                    comment.UserName = user.UserName;
                    comment.UserType = userType;
                    comment.UserId = user.UserId;
                    comment.ProfileImage = user.ProfileImage;
                    comment.FileUrl = "";
                    comment.FileType = Convert.ToInt32(FileType.IMAGE);
                    comment.CreatedDate = System.DateTime.UtcNow;


                    NotificationJsonResponse<CommentNotification> jsonResponse = new NotificationJsonResponse<CommentNotification>();
                    jsonResponse.aps = comment;

                    NotificationList notificationList = new NotificationList();
                    notificationList.Title = "Your Post Liked";
                    notificationList.Json = JsonConvert.SerializeObject(jsonResponse);
                    notificationList.PushType = i;
                    notificationList.UseCase = "Go to the user's profile who liked the post by tapping on their image and also open the post by tapping the post image/video (thumbnail.)";
                    notificationLists.Add(notificationList);
                }
                // Post-created sample: same shape as the liked-post row but with a VIDEO file type
                // and its own fixed key.
                if (i == (int)NotificationType.POSTCREATED)
                {
                    CommentNotification comment = new CommentNotification();
                    comment.alert = "Created a new post.";
                    comment.pushType = (int)NotificationType.POSTCREATED;
                    comment.ReceiverId = receiverUserId;
                    comment.UniqueKey = "R96RB4OLNM";
                    comment.UserName = user.UserName;
                    comment.UserType = userType;
                    comment.UserId = user.UserId;
                    comment.ProfileImage = user.ProfileImage;
                    comment.FileUrl = "";
                    comment.FileType = Convert.ToInt32(FileType.VIDEO);
                    comment.CreatedDate = System.DateTime.UtcNow;


                    NotificationJsonResponse<CommentNotification> jsonResponse = new NotificationJsonResponse<CommentNotification>();
                    jsonResponse.aps = comment;

                    NotificationList notificationList = new NotificationList();
                    notificationList.Title = "Post Created";
                    notificationList.Json = JsonConvert.SerializeObject(jsonResponse);
                    notificationList.PushType = i;
                    notificationList.UseCase = "Give notification to only those users who have turned on notification for my profile.";
                    notificationLists.Add(notificationList);
                }
                // Friend-suggestion sample reuses the FollowFriendNotification shape, with its own
                // alert text and sender name.
                if (i == (int)NotificationType.FRIENDSUGGESTION)
                {
                    FollowFriendNotification action = new FollowFriendNotification();
                    action.alert = "Your fb friend Chris Lane joined GalnoVo.";
                    action.pushType = (int)NotificationType.FRIENDSUGGESTION;
                    action.ReceiverId = receiverUserId;
                    action.UniqueKey = "G6NZ7EDENG";
                    action.UserName = "Alex";
                    action.UserType = userType;
                    action.UserId = senderUserId;
                    action.ProfileImage = image;
                    action.CreatedDate = System.DateTime.UtcNow;

                    NotificationJsonResponse<FollowFriendNotification> jsonResponse = new NotificationJsonResponse<FollowFriendNotification>();
                    jsonResponse.aps = action;

                    NotificationList notificationList = new NotificationList();
                    notificationList.Title = "Friend Suggestion";
                    notificationList.Json = JsonConvert.SerializeObject(jsonResponse);
                    notificationList.PushType = i;
                    notificationList.UseCase = "Go to the profile screen of request sender by tapping on their image.";
                    notificationLists.Add(notificationList);
                }
                // Tag sample: it converts user.UserType, so it reports Professional rather than
                // the USER value that the earlier comment rows use.
                if (i == (int)NotificationType.TAG)
                {
                    CommentNotification comment = new CommentNotification();
                    comment.alert = "You have been tagged in a post.";
                    comment.pushType = (int)NotificationType.TAG;
                    comment.ReceiverId = receiverUserId;
                    comment.UniqueKey = "RPR3IDQIV3";
                    comment.UserName = user.UserName;
                    comment.UserType = Convert.ToInt32(user.UserType);
                    comment.UserId = user.UserId;
                    comment.ProfileImage = user.ProfileImage;
                    comment.FileUrl = "";
                    comment.FileType = Convert.ToInt32(FileType.VIDEO);
                    comment.CreatedDate = System.DateTime.UtcNow;

                    NotificationJsonResponse<CommentNotification> jsonResponse = new NotificationJsonResponse<CommentNotification>();
                    jsonResponse.aps = comment;

                    NotificationList notificationList = new NotificationList();
                    notificationList.Title = "Tagged";
                    notificationList.Json = JsonConvert.SerializeObject(jsonResponse);
                    notificationList.PushType = i;
                    notificationList.UseCase = "Go to the user's profile who tagged you in  the post by tapping on their image and also open the post by tapping the post image/video (thumbnail.).";
                    notificationLists.Add(notificationList);
                }
                // Comment sample: same fields as the tag row but with an IMAGE file type.
                if (i == (int)NotificationType.COMMENT)
                {
                    CommentNotification comment = new CommentNotification();
                    comment.alert = "Commented on your post.";
                    comment.pushType = (int)NotificationType.COMMENT;
                    comment.ReceiverId = receiverUserId;
                    comment.UniqueKey = "AB7U67B28T";
                    comment.UserName = user.UserName;
                    comment.UserType = Convert.ToInt32(user.UserType);
                    comment.UserId = user.UserId;
                    comment.ProfileImage = user.ProfileImage;
                    comment.FileUrl = "";
                    comment.FileType = Convert.ToInt32(FileType.IMAGE);
                    comment.CreatedDate = System.DateTime.UtcNow;

                    NotificationJsonResponse<CommentNotification> jsonResponse = new NotificationJsonResponse<CommentNotification>();
                    jsonResponse.aps = comment;

                    NotificationList notificationList = new NotificationList();
                    notificationList.Title = "Comment";
                    notificationList.Json = JsonConvert.SerializeObject(jsonResponse);
                    notificationList.PushType = i;
                    notificationList.UseCase = "Go to the user's profile who liked the post by tapping on their image and also open the post by tapping the post image/video (thumbnail.)";
                    notificationLists.Add(notificationList);
                }
                // Logout sample uses NotificationDefaultKeys and sets only alert and pushType, so
                // no sender, receiver or date fields are filled here.
                if (i == (int)NotificationType.LOGOUT)
                {
                    NotificationDefaultKeys notification = new NotificationDefaultKeys();
                    notification.alert = "Logout";
                    notification.pushType = (int)NotificationType.LOGOUT;
                    NotificationJsonResponse<NotificationDefaultKeys> jsonResponse = new NotificationJsonResponse<NotificationDefaultKeys>();
                    jsonResponse.aps = notification;

                    NotificationList notificationList = new NotificationList();
                    notificationList.Title = "Logout";
                    notificationList.Json = JsonConvert.SerializeObject(jsonResponse);
                    notificationList.PushType = i;
                    notificationList.UseCase = "Go to the profile screen of request sender by tapping on their image.";
                    notificationLists.Add(notificationList);
                }
                // Follow sample: a FollowFriendNotification with its own fixed key and alert text;
                // its row title is Friend Request Accept.
                if (i == (int)NotificationType.FOLLOW)
                {
                    FollowFriendNotification action = new FollowFriendNotification();
                    action.alert = "Alex Morgan started following you.";
                    action.pushType = (int)NotificationType.FOLLOW;
                    action.UserName = "GalnoVo";
                    action.ReceiverId = receiverUserId;
                    action.UniqueKey = "67GDBUWGU7";
                    action.UserType = userType;
                    action.UserId = senderUserId;
                    action.ProfileImage = image;
                    action.CreatedDate = System.DateTime.UtcNow;

                    NotificationJsonResponse<FollowFriendNotification> jsonResponse = new NotificationJsonResponse<FollowFriendNotification>();
                    jsonResponse.aps = action;

                    NotificationList notificationList = new NotificationList();
                    notificationList.Title = "Friend Request Accept";
                    notificationList.Json = JsonConvert.SerializeObject(jsonResponse);
                    notificationList.PushType = i;
                    notificationList.UseCase = "Go to the profile screen of request sender by tapping on their image.";
                    notificationLists.Add(notificationList);
                }
            }
            // The view receives the rows in the order the loop added them.
            return View(notificationLists);
        }

        /// <summary>
        /// Puts the requested userId, and the user name returned by ChatRepository.userDetail, into
        /// ViewBag for the chat view. A new repository is created on each call rather than
        /// injected.
        /// </summary>
        public ActionResult ChatRoom(long userId)
        {
            ViewBag.UserId = userId;
            User user = new ChatRepository().userDetail(userId);
            ViewBag.UserName = user.userName;
            return View();
        }
    }
}
