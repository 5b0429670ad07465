/*
 * Exercises the profile, feed and notification routes end to end. Every test makes fresh users
 * through Api.NewUser, builds follows, posts, likes or saves through the same HTTP helper, then
 * reads the effect back through a second route and checks the returned JSON. Feeds sends a profile
 * owner's id with a viewer's id and token. Titles turns a feed answer into its post titles.
 * Notifications reads page one of a user's notification list. Titles from Api.Unique keep one
 * test's rows from matching another's on the shared server.
 */
using GalnoVo.Common.Utilities;
using Newtonsoft.Json.Linq;
using System.Linq;
using Xunit;

namespace GalnoVo.Tests
{
    public class ProfileTests
    {

        /// <summary>
        /// The user argument is the profile whose feed is read; the viewer is sent as SenderUserId
        /// with the viewer's own token, so the server decides visibility from the viewer's side.
        /// isSaved is forwarded as IsSaved and is only set when a test asks for the saved list.
        /// </summary>
        private static JObject Feeds(string route, JObject user, JObject viewer, bool isSaved = false)
        {
            return Api.Post(route, new { UserId = (long)user["UserId"], SenderUserId = (long)viewer["UserId"], IsSaved = isSaved }, (string)viewer["TokenValue"]);
        }

        private static string[] Titles(JObject answer)
        {
            // An answer with isSuccess false yields an empty array instead of throwing, so a
            // refused or empty feed can be checked with Assert.Empty. On success the titles keep
            // the order the server returned, which the equality checks depend on.
            return (bool)answer["isSuccess"] ? answer["result"].Select(x => (string)x["PostTitle"]).ToArray() : new string[0];
        }


        private static JObject Notifications(JObject user)
        {
            // Always asks for page 1 with the user's own token; the tests create only one or two
            // notifications, so the first page holds them all.
            return Api.Post("api/getUserNotificationList", new { userId = (long)user["UserId"], pageNo = 1 }, (string)user["TokenValue"]);
        }

        [Fact]
        public void UserProfileDetailSelfViewCountsAllPostsAndOtherViewGivesTheViewersFollow()
        {
            var owner = Api.NewUser();
            var follower = Api.NewUser();
            var stranger = Api.NewUser();
            PostTests.CreatePost(owner, Api.Unique("public"));
            PostTests.CreatePost(owner, Api.Unique("private"), isPrivate: true);
            // Argument order is the user being followed, then the one who follows, as the owner's
            // follower count of 1 below shows.
            Api.Follow(owner, follower);

            // Api.Profile takes the profile owner first and the viewer second; the self view
            // counts both posts, including the private one.
            var self = Api.Profile(owner, owner)["result"][0];
            Assert.Equal((string)owner["EmailId"], (string)self["EmailId"]);
            Assert.Equal(2, (int)self["totalPost"]);
            // The key is spelled as the route returns it, so it must stay this way to be found.
            Assert.Equal(1, (int)self["totalFollowwers"]);
            var byFollower = Api.Profile(owner, follower)["result"][0];
            // RequestStatus 2 is what an established follow reads as; a stranger gets 0, and a
            // pending request under the protected setting gets 1 in a later test.
            Assert.Equal(2, (int)byFollower["RequestStatus"]);
            Assert.True((bool)byFollower["IsFriend"]);
            var byStranger = Api.Profile(owner, stranger)["result"][0];
            // For a stranger the private post is left out, so the count drops from 2 to 1.
            Assert.Equal(1, (int)byStranger["totalPost"]);
            Assert.Equal(0, (int)byStranger["RequestStatus"]);
            Assert.False((bool)byStranger["IsFriend"]);
        }

        [Fact]
        public void UpdateUserProfileIsReadBackAndItsNewImageReachesTheNotificationsTheUserSent()
        {
            var user = Api.NewUser();
            var followed = Api.NewUser();
            // user follows followed, so the follow notification lands in followed's list with user
            // as its sender.
            Api.Follow(followed, user);
            // A unique file name lets the last check tell this image apart from any image set
            // earlier.
            string image = "http://127.0.0.1/files/" + Api.Unique("face") + ".jpg";

            // interests is sent as objects with an Id and is read back in that same shape.
            var answer = Api.Post("api/updateUserProfile", new { UserId = (long)user["UserId"], FirstName = "Ann", LastName = "Lee", City = "Berlin", PhoneNumber = "555", ProfileImage = image, interests = new[] { new { Id = 3 } } }, (string)user["TokenValue"]);

            Assert.True((bool)answer["isSuccess"], answer.ToString());
            var profile = Api.Profile(user, user)["result"][0];
            // UserName is read back as first and last name joined by one space.
            Assert.Equal("Ann Lee", (string)profile["UserName"]);
            Assert.Equal("Berlin", (string)profile["City"]);
            Assert.Equal("555", (string)profile["PhoneNumber"]);
            Assert.Equal(image, (string)profile["ProfileImage"]);
            Assert.Equal(3, (int)profile["interests"][0]["Id"]);
            // The notification was created by the follow before the update, yet it must carry the
            // new image, so the update has to reach notifications the user already sent.
            Assert.Equal(image, (string)Notifications(followed)["result"][0]["notification"]["ProfileImage"]);
        }

        [Fact]
        public void UpdateUserProfileStoresTheCoordinatesOfAKnownCity()
        {
            var user = Api.NewUser();
            var viewer = Api.NewUser();
            // Only the city name is given, with no coordinates; the route is expected to fill them
            // in from the city.
            Api.Post("api/updateUserProfile", new { UserId = (long)user["UserId"], FirstName = "Sam", City = "Sydney" }, (string)user["TokenValue"]);

            // The viewer reports a position at the Sydney coordinates, so a distance of exactly
            // 0.0 shows the user was stored at that same point.
            var answer = Api.Post("api/discoverUsersList", new { userId = (long)viewer["UserId"], pageNo = 1, isLocationEnabled = true, latitude = "-33.8688", longitude = "151.2093" }, (string)viewer["TokenValue"]);

            // First throws if the user is absent from the first page, which also fails the test.
            var found = answer["result"][0]["DiscoverUsers"].First(x => (long)x["UserId"] == (long)user["UserId"]);
            Assert.Equal(0.0, (double)found["distance"]);
        }

        [Fact]
        public void UserFeedsByUserIdShowsOthersOnlyThePublicPosts()
        {
            var owner = Api.NewUser();
            var stranger = Api.NewUser();
            string open = Api.Unique("public"), hidden = Api.Unique("private");
            PostTests.CreatePost(owner, open);
            PostTests.CreatePost(owner, hidden, isPrivate: true);

            // The owner sees both posts, and hidden comes first because it was created second, so
            // the expected order is newest first; a stranger sees only the public one.
            Assert.Equal(new[] { hidden, open }, Titles(Feeds("api/userFeedsByUserId", owner, owner)));
            Assert.Equal(new[] { open }, Titles(Feeds("api/userFeedsByUserId", owner, stranger)));
        }

        [Fact]
        public void UserFeedsByUserIdWithIsSavedListsTheSavedPostsToTheSaverOnly()
        {
            var owner = Api.NewUser();
            var saver = Api.NewUser();
            string title = Api.Unique("saved");
            long post = PostTests.CreatePost(owner, title);
            // saver saves owner's post; the saved list is then read from saver's own profile, not
            // from the owner's.
            Api.Post("api/saveFeed", new { UserId = (long)saver["UserId"], UserPostId = post, IsSave = true }, (string)saver["TokenValue"]);

            Assert.Equal(new[] { title }, Titles(Feeds("api/userFeedsByUserId", saver, saver, isSaved: true)));
            // The owner asking for saver's saved list gets nothing, so a saved list is shown only
            // to the user who saved.
            Assert.Empty(Titles(Feeds("api/userFeedsByUserId", saver, owner, isSaved: true)));
        }

        [Fact]
        public void UserFeedsByUserIdV2GivesTheViewersLikeAndTheFiles()
        {
            var owner = Api.NewUser();
            var viewer = Api.NewUser();
            string title = Api.Unique("liked");
            long post = PostTests.CreatePost(owner, title);
            // The like is made by viewer, and the V2 feed then reports it from viewer's side as
            // mylikeStatus.
            Api.Post("api/likeUserPost", new { UserId = (long)viewer["UserId"], UserPostId = post, isLike = true }, (string)viewer["TokenValue"]);

            var answer = Feeds("api/userFeedsByUserIdV2", owner, viewer);

            // Single fails if the owner's feed holds anything but the one post.
            var feed = answer["result"][0]["feeds"].Single();
            Assert.Equal(post, (long)feed["UserPostId"]);
            Assert.True((bool)feed["mylikeStatus"]);
            Assert.Equal(1, (int)feed["LikeCount"]);
            // PostTests.CreatePost attaches a file whose URL is built from the title, which is why
            // the expected URL can be rebuilt here.
            Assert.Equal("http://127.0.0.1/files/" + title + ".jpg", (string)feed["Files"][0]["FileUrl"]);
        }

        [Fact]
        public void PostsOfAProtectedAccountAreShownOnlyToAcceptedFollowers()
        {
            var owner = Api.NewUser();
            var follower = Api.NewUser();
            string title = Api.Unique("protected");
            PostTests.CreatePost(owner, title);
            // SettingType 4 with Value 1 is the setting under which, as the rest of this test
            // shows, a follow stays a request until the owner accepts it.
            Api.Post("api/changeAccountSetting", new { UserId = (long)owner["UserId"], SettingType = 4, Value = 1 }, (string)owner["TokenValue"]);
            Api.Follow(owner, follower);

            // While the request is pending, the follower sees none of the owner's posts.
            Assert.Empty(Titles(Feeds("api/userFeedsByUserId", owner, follower)));
            // The owner's only notification is the follow request; its UniqueKey has to be sent
            // back as UniqueId to accept it.
            var request = Notifications(owner)["result"][0];
            Api.Post("api/acceptRejectFriendRequest", new { UserId = (long)owner["UserId"], FollowByUserId = (long)follower["UserId"], IsAccept = true, UniqueId = (string)request["notification"]["UniqueKey"] }, (string)owner["TokenValue"]);
            Assert.Equal(new[] { title }, Titles(Feeds("api/userFeedsByUserId", owner, follower)));
        }

        [Fact]
        public void UserFeedsForChatListsTheOwnPostsWithoutDrafts()
        {
            var user = Api.NewUser();
            string title = Api.Unique("chat"), draft = Api.Unique("draft");
            PostTests.CreatePost(user, title);
            // createuserpost with IsSave true makes a draft; the chat feed must leave it out while
            // the user's own feed below still lists it.
            Api.Post("api/createuserpost", new { UserId = (long)user["UserId"], PostTitle = draft, PostMessage = "Draft", IsSave = true }, (string)user["TokenValue"]);

            var answer = Feeds("api/userFeedsForChat", user, user);

            Assert.Equal(new[] { title }, Titles(answer));
            Assert.Equal("http://127.0.0.1/files/" + title + ".jpg", (string)answer["result"][0]["Files"][0]["FileUrl"]);
            Assert.Contains(draft, Titles(Feeds("api/userFeedsByUserId", user, user)));
        }

        [Fact]
        public void GetUserNotificationListByPostAndGetGivesTheFollowNotification()
        {
            var user = Api.NewUser();
            var follower = Api.NewUser();
            Api.Follow(user, follower);

            var byPost = Notifications(user)["result"].Single();
            // The same list read by GET with query parameters must hold the same notification,
            // compared by pkId.
            var byGet = Api.Get("api/getUserNotificationList?userId=" + (long)user["UserId"] + "&pageNo=1", (string)user["TokenValue"])["result"].Single();

            // A follow is expected as NotificationType 8, with the follower both in FollowByUserId
            // and as the UserId of the nested notification.
            Assert.Equal(8, (int)byPost["NotificationType"]);
            Assert.Equal((long)follower["UserId"], (long)byPost["FollowByUserId"]);
            Assert.Equal((long)follower["UserId"], (long)byPost["notification"]["UserId"]);
            Assert.Equal((long)byPost["pkId"], (long)byGet["pkId"]);
        }

        [Fact]
        public void GetUserNotificationListLeavesOutBlockedSenders()
        {
            var user = Api.NewUser();
            var follower = Api.NewUser();
            Api.Follow(user, follower);

            // Once user blocks follower, the follow notification is dropped; being the only one,
            // it leaves an empty list, which the route reports as isSuccess false.
            Api.Post("api/BlockUser", new { UserId = (long)user["UserId"], BlockedUserId = (long)follower["UserId"] }, (string)user["TokenValue"]);

            Assert.False((bool)Notifications(user)["isSuccess"]);
        }

        [Fact]
        public void GetNotificationCountCountsTheUnreadFollow()
        {
            var user = Api.NewUser();
            Api.Follow(user, Api.NewUser());

            var counts = Api.Post("api/getNotificationCount", new { userId = (long)user["UserId"] }, (string)user["TokenValue"])["result"][0];

            // A follow is counted under otherNotifications and followCount, and not under
            // homeNotifications.
            Assert.Equal(0, (int)counts["homeNotifications"]);
            Assert.Equal(1, (int)counts["otherNotifications"]);
            Assert.Equal(1, (int)counts["followCount"]);
        }

        [Fact]
        public void DeleteNotificationRemovesIt()
        {
            var user = Api.NewUser();
            Api.Follow(user, Api.NewUser());
            long id = (long)Notifications(user)["result"][0]["pkId"];

            var answer = Api.Post("api/DeleteNotification", new { UserId = (long)user["UserId"], NotificationId = id }, (string)user["TokenValue"]);

            Assert.True((bool)answer["isSuccess"], answer.ToString());
            // After the only notification is deleted, the list is empty and the route answers
            // isSuccess false.
            Assert.False((bool)Notifications(user)["isSuccess"]);
        }

        [Fact]
        public void DeleteNotificationOfAFollowRequestWithdrawsTheRequest()
        {
            var owner = Api.NewUser();
            var asker = Api.NewUser();
            Api.Post("api/changeAccountSetting", new { UserId = (long)owner["UserId"], SettingType = 4, Value = 1 }, (string)owner["TokenValue"]);
            Api.Follow(owner, asker);
            // Under the protected setting the follow stays pending and reads as RequestStatus 1;
            // deleting its notification must bring it back to 0.
            Assert.Equal(1, (int)Api.Profile(owner, asker)["result"][0]["RequestStatus"]);

            Api.Post("api/DeleteNotification", new { UserId = (long)owner["UserId"], NotificationId = (long)Notifications(owner)["result"][0]["pkId"] }, (string)owner["TokenValue"]);

            Assert.Equal(0, (int)Api.Profile(owner, asker)["result"][0]["RequestStatus"]);
        }

        [Fact]
        public void ChangeNotificationSettingTurnsOnTheFollowedUsersPostNotifications()
        {
            var user = Api.NewUser();
            var followed = Api.NewUser();
            PostTests.CreatePost(followed, Api.Unique("post"));
            Api.Follow(followed, user);

            // FollowTo is the followed user and FollowBy the follower; the flag is read back on
            // the followed user's V2 feed as seen by that follower.
            var answer = Api.Post("api/changeNotificationSetting", new { FollowTo = (long)followed["UserId"], FollowBy = (long)user["UserId"], IsNotificationsOn = true }, (string)user["TokenValue"]);

            Assert.True((bool)answer["isSuccess"], answer.ToString());
            Assert.True((bool)Feeds("api/userFeedsByUserIdV2", followed, user)["result"][0]["feeds"][0]["IsNotificationsOn"]);
        }

        [Fact]
        public void ChangeNotificationSettingForAUserNotFollowedIsRefused()
        {
            var user = Api.NewUser();
            var other = Api.NewUser();

            var answer = Api.Post("api/changeNotificationSetting", new { FollowTo = (long)other["UserId"], FollowBy = (long)user["UserId"], IsNotificationsOn = true }, (string)user["TokenValue"]);

            // With no follow between the two users there is nothing to change, and the route must
            // refuse.
            Assert.False((bool)answer["isSuccess"]);
        }

        [Fact]
        public void SendMailMailsTheInvitationTemplate()
        {
            var user = Api.NewUser();
            string email = Api.Unique("friend") + "@example.com";

            var answer = Api.Post("api/sendMail", new { Email = email }, (string)user["TokenValue"]);

            Assert.True((bool)answer["isSuccess"], answer.ToString());
            // Api.MailLog returns the text of the sent mail; the checks look for the recipient
            // line and for the invitation title and body wrapped in their HTML tags.
            string log = Api.MailLog();
            Assert.Contains("TO " + email, log);
            Assert.Contains("<h2>" + Utility.MSG_TITLE_NORMAL_INVITATION + "</h2>", log);
            Assert.Contains("<div>" + Utility.MSG_NORMAL_INVITATION + "</div>", log);
        }
    }
}
