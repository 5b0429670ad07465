/*
 * Covers the follow, block, report, feedback and account routes, each test starting from fresh
 * users made by Api.NewUser. Api.Follow(a, b) makes b a follower of a, and Api.Profile(a, b) reads
 * a's profile as seen by b, which lets assertions read follow state from the other side. The list
 * helpers turn an answer with isSuccess false into an empty array, so an emptied list and a
 * refused call look the same to the asserts. Some tests first change a user setting with
 * Api.ChangeSetting, which changes how a later follow is answered.
 */
using Newtonsoft.Json.Linq;
using System.Linq;
using Xunit;

namespace GalnoVo.Tests
{
    public class PeopleTests
    {

        private static long[] Followers(JObject user, JObject viewer)
        {
            // The followers of user are fetched with viewer as SenderId, so the rows can carry the
            // viewer's own follow state toward each follower, as the followers-list test checks.
            var answer = Api.Post("api/getUserFollowersList", new { UserId = (long)user["UserId"], SenderId = (long)viewer["UserId"] }, (string)viewer["TokenValue"]);
            return (bool)answer["isSuccess"] ? answer["result"].Select(x => (long)x["UserId"]).ToArray() : new long[0];
        }

        private static long[] Following(JObject user)
        {
            var answer = Api.Post("api/getUserFollowingList", new { UserId = (long)user["UserId"], SenderId = (long)user["UserId"] }, (string)user["TokenValue"]);
            return (bool)answer["isSuccess"] ? answer["result"].Select(x => (long)x["UserId"]).ToArray() : new long[0];
        }

        private static long[] Blocked(JObject user)
        {
            var answer = Api.Post("api/blockedUserList", new { UserId = (long)user["UserId"], pageNo = 1 }, (string)user["TokenValue"]);
            return (bool)answer["isSuccess"] ? answer["result"].Select(x => (long)x["UserId"]).ToArray() : new long[0];
        }



        private static JToken FollowRequest(JObject owner, JObject asker)
        {
            var list = Api.Post("api/getUserNotificationList", new { userId = (long)owner["UserId"], pageNo = 1 }, (string)owner["TokenValue"]);
            // Finds the follow request from asker on the owner's first page of notifications.
            // Single fails if there is none or more than one.
            return list["result"].Single(x => (long)x["FollowByUserId"] == (long)asker["UserId"]);
        }

        [Fact]
        public void FollowFriendFollowsAndPushesToTheFollowedUser()
        {
            var user = Api.NewUser();
            var follower = Api.NewUser();

            var answer = Api.Follow(user, follower);

            Assert.True((bool)answer["isSuccess"], answer.ToString());
            // A plain follow answers Status 2, against 1 when the followed user protects their
            // posts, as the accept test shows.
            Assert.Equal(2, (int)answer["result"][0]["Status"]);
            Assert.Equal(new[] { (long)follower["UserId"] }, Followers(user, user));
            // The push must reach the followed user's device with pushType 8 and name the
            // follower's id.
            Assert.Contains(Api.Pushes(), p => (string)p["deviceKey"] == (string)user["DeviceToken"]
                && (int)p["message"]["aps"]["pushType"] == 8 && (long)p["message"]["aps"]["UserId"] == (long)follower["UserId"]);
        }

        [Fact]
        public void FollowFriendWithIsFollowFalseUnfollows()
        {
            var user = Api.NewUser();
            var follower = Api.NewUser();
            Api.Follow(user, follower);

            var answer = Api.Follow(user, follower, isFollow: false);

            Assert.True((bool)answer["isSuccess"], answer.ToString());
            Assert.Empty(Followers(user, user));
            // After unfollowing, the follower's view of the user's profile reports RequestStatus
            // 0.
            Assert.Equal(0, (int)Api.Profile(user, follower)["result"][0]["RequestStatus"]);
        }

        [Fact]
        public void FollowFriendIsRefusedByAUserWhoTakesNoFollowRequests()
        {
            var user = Api.NewUser();
            var follower = Api.NewUser();
            Assert.True(Api.ChangeSetting(user, 3, 0)); // FollowerRequestGroupId: Off

            var answer = Api.Follow(user, follower);

            // With follow requests switched off, the follow is refused outright and no follower
            // appears.
            Assert.False((bool)answer["isSuccess"]);
            Assert.Empty(Followers(user, user));
        }

        [Fact]
        public void FollowMultipleFriendFollowsEachUser()
        {
            var user = Api.NewUser();
            var first = Api.NewUser();
            var second = Api.NewUser();

            // UserList carries one object per user to follow, each with just a UserId.
            var answer = Api.Post("api/followMultipleFriend", new { FollowByUserId = (long)user["UserId"], UserList = new[] { new { UserId = (long)first["UserId"] }, new { UserId = (long)second["UserId"] } } }, (string)user["TokenValue"]);

            Assert.True((bool)answer["isSuccess"], answer.ToString());
            // Both lists are sorted before comparing, so the following list's order does not
            // matter to the check.
            Assert.Equal(new[] { (long)first["UserId"], (long)second["UserId"] }.OrderBy(x => x), Following(user).OrderBy(x => x));
        }

        [Fact]
        public void AcceptRejectFriendRequestAcceptsOneAndRejectsTheOther()
        {
            var owner = Api.NewUser();
            var accepted = Api.NewUser();
            var rejected = Api.NewUser();
            Assert.True(Api.ChangeSetting(owner, 4, 1)); // ProtectMyPosts: On
            // With posts protected, the follow answers Status 1 and nobody is a follower yet, so
            // each request waits for the owner.
            Assert.Equal(1, (int)Api.Follow(owner, accepted)["result"][0]["Status"]);
            Api.Follow(owner, rejected);
            Assert.Empty(Followers(owner, owner));

            // The accept call needs the request's UniqueKey from the owner's notifications, so
            // FollowRequest is read while the request is still pending.
            var accept = Api.Post("api/acceptRejectFriendRequest", new { UserId = (long)owner["UserId"], FollowByUserId = (long)accepted["UserId"], IsAccept = true, UniqueId = (string)FollowRequest(owner, accepted)["notification"]["UniqueKey"] }, (string)owner["TokenValue"]);
            var reject = Api.Post("api/acceptRejectFriendRequest", new { UserId = (long)owner["UserId"], FollowByUserId = (long)rejected["UserId"], IsAccept = false, UniqueId = (string)FollowRequest(owner, rejected)["notification"]["UniqueKey"] }, (string)owner["TokenValue"]);

            Assert.Equal(1, (int)accept["result"][0]["Status"]);
            Assert.Equal(2, (int)reject["result"][0]["Status"]);
            Assert.Equal(new[] { (long)accepted["UserId"] }, Followers(owner, owner));
            // Seen from the accepted user, the owner's profile shows RequestStatus 2. Seen from
            // the rejected user it shows 0, the same value an unfollow leaves.
            Assert.Equal(2, (int)Api.Profile(owner, accepted)["result"][0]["RequestStatus"]);
            Assert.Equal(0, (int)Api.Profile(owner, rejected)["result"][0]["RequestStatus"]);
            // Acceptance pushes to the accepted user's device with pushType 8, the same type a
            // plain follow sends.
            Assert.Contains(Api.Pushes(), p => (string)p["deviceKey"] == (string)accepted["DeviceToken"] && (int)p["message"]["aps"]["pushType"] == 8);
        }

        [Fact]
        public void GetFollowCountCountsTheNewFollows()
        {
            var user = Api.NewUser();
            Api.Follow(user, Api.NewUser());
            Api.Follow(user, Api.NewUser());

            var answer = Api.Post("api/GetFollowCount", new { userId = (long)user["UserId"] }, (string)user["TokenValue"]);

            // The count comes back as a bare number in result: 2 after two follows of a new user.
            Assert.Equal(2, (long)answer["result"]);
        }

        [Fact]
        public void GetUserFollowersListGivesTheViewersFollowOfEachFollower()
        {
            var user = Api.NewUser();
            var follower = Api.NewUser();
            var viewer = Api.NewUser();
            Api.Follow(user, follower);
            // The viewer follows the follower, so that follower's row, read by the viewer, carries
            // RequestStatus 2 and IsFriend true.
            Api.Follow(follower, viewer);

            var answer = Api.Post("api/getUserFollowersList", new { UserId = (long)user["UserId"], SenderId = (long)viewer["UserId"] }, (string)viewer["TokenValue"]);

            var row = answer["result"].Single();
            Assert.Equal((long)follower["UserId"], (long)row["UserId"]);
            Assert.Equal(2, (int)row["RequestStatus"]);
            Assert.True((bool)row["IsFriend"]);
        }

        [Fact]
        public void GetUserFollowingListListsTheFollowedUsers()
        {
            var user = Api.NewUser();
            var followed = Api.NewUser();
            Api.Follow(followed, user);

            Assert.Equal(new[] { (long)followed["UserId"] }, Following(user));
        }

        [Fact]
        public void RemoveFollowerEndsTheFollow()
        {
            var user = Api.NewUser();
            var follower = Api.NewUser();
            Api.Follow(user, follower);

            var answer = Api.Post("api/RemoveFollower", new { UserId = (long)user["UserId"], FollowerUserId = (long)follower["UserId"] }, (string)user["TokenValue"]);

            Assert.True((bool)answer["isSuccess"], answer.ToString());
            Assert.Empty(Followers(user, user));
            // Removal is checked from both ends: the user's followers and the former follower's
            // following list.
            Assert.Empty(Following(follower));
        }

        [Fact]
        public void BlockUserListsTheUserAndHidesTheProfilesBothWays()
        {
            var user = Api.NewUser();
            var other = Api.NewUser();

            var answer = Api.Post("api/BlockUser", new { UserId = (long)user["UserId"], BlockedUserId = (long)other["UserId"] }, (string)user["TokenValue"]);

            Assert.True((bool)answer["isSuccess"], answer.ToString());
            Assert.Equal(new[] { (long)other["UserId"] }, Blocked(user));
            // A block hides each profile from the other, whichever side made it.
            Assert.False((bool)Api.Profile(user, other)["isSuccess"]);
            Assert.False((bool)Api.Profile(other, user)["isSuccess"]);
        }

        [Fact]
        public void UnBlockUserShowsTheProfileAgain()
        {
            var user = Api.NewUser();
            var other = Api.NewUser();
            Api.Post("api/BlockUser", new { UserId = (long)user["UserId"], BlockedUserId = (long)other["UserId"] }, (string)user["TokenValue"]);

            var answer = Api.Post("api/UnBlockUser", new { UserId = (long)user["UserId"], BlockedUserId = (long)other["UserId"] }, (string)user["TokenValue"]);

            Assert.True((bool)answer["isSuccess"], answer.ToString());
            Assert.Empty(Blocked(user));
            // After unblocking, the profile read by the other user returns the user's own id
            // again.
            Assert.Equal((long)user["UserId"], (long)Api.Profile(user, other)["result"][0]["UserId"]);
        }

        [Fact]
        public void ReportToUserSavesTheReport()
        {
            var user = Api.NewUser();
            var other = Api.NewUser();

            var answer = Api.Post("api/ReportToUser", new { ReportedByUserId = (long)user["UserId"], ReportedToUserId = (long)other["UserId"], ReportMessage = "Spam" }, (string)user["TokenValue"]);

            Assert.True((bool)answer["isSuccess"], answer.ToString());
            // For this route, as for SaveFeedback, result is a plain true rather than a list of
            // rows.
            Assert.True((bool)answer["result"]);
        }

        [Fact]
        public void SaveFeedbackSavesTheFeedback()
        {
            var user = Api.NewUser();

            var answer = Api.Post("api/SaveFeedback", new { UserId = (long)user["UserId"], FeebackMessage = "Nice app" }, (string)user["TokenValue"]);

            Assert.True((bool)answer["isSuccess"], answer.ToString());
            Assert.True((bool)answer["result"]);
        }

        [Fact]
        public void DeleteProfileHidesTheUserFromOthers()
        {
            var user = Api.NewUser();
            var followed = Api.NewUser();
            Api.Follow(followed, user);

            var answer = Api.Post("api/DeleteProfile", new { UserId = (long)user["UserId"] }, (string)user["TokenValue"]);

            Assert.True((bool)answer["isSuccess"], answer.ToString());
            // The deleted user's profile is refused to the user they followed, and that user's
            // follower list no longer includes them.
            Assert.False((bool)Api.Profile(user, followed)["isSuccess"]);
            Assert.Empty(Followers(followed, followed));
        }

        [Fact]
        public void ChangeUserTypeMakesTheUserAProfessional()
        {
            var user = Api.NewUser();
            var viewer = Api.NewUser();

            // The test expects UserType 1 to set IsProfessional on the profile others see.
            var answer = Api.Post("api/ChangeUserType", new { UserId = (long)user["UserId"], UserType = 1 }, (string)user["TokenValue"]);

            Assert.True((bool)answer["isSuccess"], answer.ToString());
            Assert.True((bool)Api.Profile(user, viewer)["result"][0]["IsProfessional"]);
        }
    }
}
