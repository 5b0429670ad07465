/*
 * Covers creating, reading, updating and removing posts, and the lists built around them: feed,
 * post detail, tagged users, likers, saves, views and reports. CreatePost is the shared way to
 * make a post, used here and by the other test classes. Call builds the UserId plus UserPostId
 * body that most post routes take, with extra fields merged in. Tests build state step by step
 * through the routes, then read it back through userPostDetail or getuserfeed, so each check
 * depends on the earlier calls in the same test having gone through.
 */
using Newtonsoft.Json.Linq;
using System.Linq;
using Xunit;

namespace GalnoVo.Tests
{
    public class PostTests
    {
        internal static long CreatePost(JObject user, string title, bool isPrivate = false, long[] tagged = null, int category = 0)
        {
            var answer = Api.Post("api/createuserpost", new
            {
                UserId = (long)user["UserId"],
                PostTitle = title,
                PostMessage = "Message of " + title,
                IsPublish = true,
                IsPrivate = isPrivate,
                Files = new[] { new { FileUrl = "http://127.0.0.1/files/" + title + ".jpg", FileType = 1 } },
                TaggedUsers = (tagged ?? new long[0]).Select(id => new { Id = id }),
                mappedCategory = category == 0 ? new object[0] : new object[] { new { Id = category } }
            }, (string)user["TokenValue"]);
            Assert.True((bool)answer["isSuccess"], answer.ToString());
            return (long)answer["result"][0]["UserPostId"];
        }


        /// <summary>
        /// Starts from the UserId and UserPostId that most post routes take and merges extra over
        /// it. So Call(route, user, post, new { isLike = true }) sends UserId, UserPostId and
        /// isLike together.
        /// </summary>
        private static JObject Call(string route, JObject user, long post, object extra = null)
        {
            var body = JObject.FromObject(new { UserId = (long)user["UserId"], UserPostId = post });
            if (extra != null)
                body.Merge(JObject.FromObject(extra));
            return Api.Post(route, body, (string)user["TokenValue"]);
        }

        private static JObject Detail(JObject viewer, long post)
        {
            return Call("api/userPostDetail", viewer, post);
        }

        private static long[] UserIds(JObject answer)
        {
            // Collects the UserId of every result row, in the order the route returned them.
            return answer["result"].Select(u => (long)u["UserId"]).ToArray();
        }

        [Fact]
        public void CreateUserPostGivesEachPostItsOwnId()
        {
            var user = Api.NewUser();
            long first = CreatePost(user, Api.Unique("post"));
            long second = CreatePost(user, Api.Unique("post"));
            Assert.True(first > 0);
            // Ids grow with each new post, so the second post's id exceeds the first.
            Assert.True(second > first);
        }

        [Fact]
        public void CreateUserPostWithoutTitleOrMessageIsRefused()
        {
            var user = Api.NewUser();
            // A title of one space and an empty message are both refused.
            var answer = Api.Post("api/createuserpost", new { UserId = (long)user["UserId"], PostTitle = " ", PostMessage = "" }, (string)user["TokenValue"]);
            Assert.False((bool)answer["isSuccess"]);
        }

        [Fact]
        public void CreateUserPostPushesToTheTaggedUsers()
        {
            var author = Api.NewUser();
            var tagged = Api.NewUser();
            long post = CreatePost(author, Api.Unique("tag"), tagged: new[] { (long)tagged["UserId"] });
            // Tagging pushes to the tagged user's device with pushType 5 and names the post.
            Assert.Contains(Api.Pushes(), p => (string)p["deviceKey"] == (string)tagged["DeviceToken"]
                && (long)p["message"]["aps"]["UserPostId"] == post && (int)p["message"]["aps"]["pushType"] == 5);
        }

        [Fact]
        public void GetUserFeedListsOwnPostsAndFollowedUsersPublicPostsWithTheirTagsLikesAndComments()
        {
            var viewer = Api.NewUser();
            var followed = Api.NewUser();
            Api.Follow(followed, viewer);
            long own = CreatePost(viewer, Api.Unique("own"));
            long shared = CreatePost(followed, Api.Unique("shared"), tagged: new[] { (long)viewer["UserId"] });
            // A private post from the followed user and a public post from a stranger are made so
            // the feed can be seen to leave both out.
            CreatePost(followed, Api.Unique("private"), isPrivate: true);
            CreatePost(Api.NewUser(), Api.Unique("stranger"));
            Call("api/likeUserPost", viewer, shared, new { isLike = true });
            Api.Post("api/postComment", new { UserPostId = shared, CommentText = "Nice one", CommentByUserId = (long)viewer["UserId"] }, (string)viewer["TokenValue"]);

            var feeds = Api.Post("api/getuserfeed", new { userId = (long)viewer["UserId"], pageNo = 1 }, (string)viewer["TokenValue"])["result"][0]["feeds"];
            // Only the viewer's own post and the followed user's public one appear, newest first,
            // so shared, made after own, leads.
            Assert.Equal(new[] { shared, own }, feeds.Select(f => (long)f["UserPostId"]).ToArray());
            var item = feeds[0];
            // The first row reflects the viewer's like, the single comment, the viewer's tag and
            // the file CreatePost attached.
            Assert.True((bool)item["mylikeStatus"]);
            Assert.Equal(1, (int)item["LikeCount"]);
            Assert.Equal("Nice one", (string)item["feedcommentList"][0]["comment"]);
            Assert.Equal((long)viewer["UserId"], (long)item["taggedTo"][0]["UserId"]);
            Assert.EndsWith(".jpg", (string)item["Files"][0]["FileUrl"]);
        }

        [Fact]
        public void UserPostDetailGivesThePostWithItsFilesAndTags()
        {
            var author = Api.NewUser();
            var viewer = Api.NewUser();
            var answer = Api.Post("api/createuserpost", new
            {
                UserId = (long)author["UserId"],
                PostTitle = "Two files",
                PostMessage = "A photo and a video",
                Files = new[] { new { FileUrl = "http://127.0.0.1/files/a.jpg", FileType = 1 }, new { FileUrl = "http://127.0.0.1/files/b.mp4", FileType = 2 } },
                TaggedUsers = new[] { new { Id = (long)viewer["UserId"] } }
            }, (string)author["TokenValue"]);
            long post = (long)answer["result"][0]["UserPostId"];

            var detail = Detail(viewer, post)["result"][0]["feeds"][0];
            Assert.Equal("Two files", (string)detail["PostTitle"]);
            // Files come back in the order they were sent.
            Assert.Equal(new[] { "http://127.0.0.1/files/a.jpg", "http://127.0.0.1/files/b.mp4" }, detail["Files"].Select(f => (string)f["FileUrl"]).ToArray());
            Assert.Equal((long)viewer["UserId"], (long)detail["taggedTo"][0]["UserId"]);
        }

        [Fact]
        public void UserPostDetailHidesPrivatePostsFromOthersAndPostsFromUsersWhoBlockedTheViewer()
        {
            var author = Api.NewUser();
            var viewer = Api.NewUser();
            long hidden = CreatePost(author, Api.Unique("private"), isPrivate: true);
            long open = CreatePost(author, Api.Unique("public"));
            // Created with IsPublish false and no message; the id is read without checking
            // success.
            long unpublished = (long)Api.Post("api/createuserpost", new { UserId = (long)author["UserId"], PostTitle = Api.Unique("unpublished"), IsPublish = false }, (string)author["TokenValue"])["result"][0]["UserPostId"];
            Assert.True((bool)Detail(author, hidden)["isSuccess"]);
            Assert.False((bool)Detail(viewer, hidden)["isSuccess"]);
            Assert.True((bool)Detail(viewer, open)["isSuccess"]);
            Assert.True((bool)Detail(author, unpublished)["isSuccess"]);
            // An unpublished post answers its author normally but gives other viewers an empty
            // feeds list.
            Assert.Empty(Detail(viewer, unpublished)["result"][0]["feeds"]);

            Api.Post("api/BlockUser", new { UserId = (long)author["UserId"], BlockedUserId = (long)viewer["UserId"] }, (string)author["TokenValue"]);
            // Once the author blocks the viewer, even the public post is refused with status
            // "404".
            var answer = Detail(viewer, open);
            Assert.False((bool)answer["isSuccess"]);
            Assert.Equal("404", (string)answer["status"]);
        }

        [Fact]
        public void UserListGivesTheUsersFriends()
        {
            var user = Api.NewUser();
            var follower = Api.NewUser();
            var followed = Api.NewUser();
            // An unrelated user, so the list can be seen to hold only the user's follower and the
            // user they follow, compared after sorting.
            Api.NewUser();
            Api.Follow(user, follower);
            Api.Follow(followed, user);
            var answer = Api.Post("api/userList", new { UserId = (long)user["UserId"], PageNo = 1, SearchText = "" }, (string)user["TokenValue"]);
            Assert.Equal(new[] { (long)follower["UserId"], (long)followed["UserId"] }.OrderBy(x => x), UserIds(answer).OrderBy(x => x));
        }

        [Fact]
        public void ChatUserListGivesTheUsersFriends()
        {
            var user = Api.NewUser();
            var friend = Api.NewUser();
            Api.Follow(user, friend);
            var answer = Api.Post("api/chatUserList", new { UserId = (long)user["UserId"], PageNo = 1, SearchText = "" }, (string)user["TokenValue"]);
            // Here friend follows user, and that one follow is enough to put friend in the chat
            // list.
            Assert.Equal(new[] { (long)friend["UserId"] }, UserIds(answer));
        }

        [Fact]
        public void FeedTaggedUserListGivesTheTaggedUsersInTaggingOrder()
        {
            var author = Api.NewUser();
            var first = Api.NewUser();
            var second = Api.NewUser();
            long post = CreatePost(author, Api.Unique("tags"), tagged: new[] { (long)first["UserId"], (long)second["UserId"] });
            var answer = Call("api/feedTaggedUserList", author, post, new { PageNo = 1 });
            // Tagged users come back in the order they were passed to CreatePost.
            Assert.Equal(new[] { (long)first["UserId"], (long)second["UserId"] }, UserIds(answer));
        }

        [Fact]
        public void PostLikedUserListGivesTheUsersWhoLikeThePost()
        {
            var author = Api.NewUser();
            var liker = Api.NewUser();
            var unliker = Api.NewUser();
            long post = CreatePost(author, Api.Unique("liked"));
            Call("api/likeUserPost", liker, post, new { isLike = true });
            Call("api/likeUserPost", unliker, post, new { isLike = true });
            // The second user likes then unlikes, so only the first stays in the likers list.
            Call("api/likeUserPost", unliker, post, new { isLike = false });
            var answer = Call("api/postLikedUserList", author, post, new { PageNo = 1 });
            Assert.Equal(new[] { (long)liker["UserId"] }, UserIds(answer));
        }

        [Fact]
        public void UpdateUserPostChangesTheTextAndTags()
        {
            var author = Api.NewUser();
            var dropped = Api.NewUser();
            var kept = Api.NewUser();
            var after = Api.NewUser();
            long post = CreatePost(author, Api.Unique("old"), tagged: new[] { (long)dropped["UserId"], (long)kept["UserId"] });
            var files = new[] { new { FileUrl = "http://127.0.0.1/files/a.jpg", FileType = 1 }, new { FileUrl = "http://127.0.0.1/files/b.jpg", FileType = 1 } };
            // The new tag list drops one user, keeps one and adds one, and two files are sent with
            // the new text.
            var answer = Call("api/updateuserpost", author, post, new { PostTitle = "New title", PostMessage = "New message", Files = files, TaggedUsers = new[] { new { Id = (long)kept["UserId"] }, new { Id = (long)after["UserId"] } } });
            Assert.True((bool)answer["isSuccess"], answer.ToString());

            var detail = Detail(author, post)["result"][0]["feeds"][0];
            Assert.Equal("New title", (string)detail["PostTitle"]);
            Assert.Equal("New message", (string)detail["PostMessage"]);
            // Tags now read kept then after, and dropped is gone.
            Assert.Equal(new[] { (long)kept["UserId"], (long)after["UserId"] }, detail["taggedTo"].Select(t => (long)t["UserId"]).ToArray());
            // The newly tagged user has exactly one notification, and it shows the first of the
            // new files, a.jpg.
            var tagged = Api.Post("api/getUserNotificationList", new { userId = (long)after["UserId"], pageNo = 1 }, (string)after["TokenValue"])["result"].Single();
            Assert.Equal("http://127.0.0.1/files/a.jpg", (string)tagged["notification"]["FileUrl"]);
        }

        [Fact]
        public void UpdateUserPostWithoutTagOrCategoryListsKeepsThePost()
        {
            var author = Api.NewUser();
            long post = CreatePost(author, Api.Unique("bare"));
            // The tag and category lists are sent as explicit nulls to check the update still
            // succeeds without them.
            var answer = Call("api/updateuserpost", author, post, new { PostTitle = "Bare title", PostMessage = "Bare message", TaggedUsers = (object)null, mappedCategory = (object)null });
            Assert.True((bool)answer["isSuccess"], answer.ToString());
            Assert.Equal("Bare title", (string)Detail(author, post)["result"][0]["feeds"][0]["PostTitle"]);
        }

        [Fact]
        public void ReportPostCountsTheReport()
        {
            var author = Api.NewUser();
            var reporter = Api.NewUser();
            long post = CreatePost(author, Api.Unique("reported"));
            Assert.True((bool)Call("api/reportPost", reporter, post, new { reason = "Spam" })["isSuccess"]);
            // One report raises the post's ReportedCount to 1.
            Assert.Equal(1, (int)Detail(author, post)["result"][0]["feeds"][0]["ReportedCount"]);
        }

        [Fact]
        public void DeletePostTakesThePostAwayOnlyForItsOwner()
        {
            var author = Api.NewUser();
            long post = CreatePost(author, Api.Unique("deleted"));
            // Another user's delete is refused before the author's goes through.
            Assert.False((bool)Call("api/deletePost", Api.NewUser(), post)["isSuccess"]);
            Assert.True((bool)Call("api/deletePost", author, post)["isSuccess"]);

            Assert.Equal("404", (string)Detail(author, post)["status"]);
            var feeds = Api.Post("api/getuserfeed", new { userId = (long)author["UserId"], pageNo = 1 }, (string)author["TokenValue"])["result"][0]["feeds"];
            // The author is new and follows nobody, so with the post deleted the feed has no rows
            // at all.
            Assert.Empty(feeds);
        }

        [Fact]
        public void SaveFeedSavesAndUnsavesThePost()
        {
            var author = Api.NewUser();
            var saver = Api.NewUser();
            long post = CreatePost(author, Api.Unique("saved"));
            Assert.True((bool)Call("api/saveFeed", saver, post, new { IsSave = true })["isSuccess"]);
            // mySaveStatus in the saver's view of the post follows each save and unsave.
            Assert.True((bool)Detail(saver, post)["result"][0]["feeds"][0]["mySaveStatus"]);
            Call("api/saveFeed", saver, post, new { IsSave = false });
            Assert.False((bool)Detail(saver, post)["result"][0]["feeds"][0]["mySaveStatus"]);
        }

        [Fact]
        public void MarkViewedCountsEachViewerOnce()
        {
            var author = Api.NewUser();
            var viewer = Api.NewUser();
            long post = CreatePost(author, Api.Unique("viewed"));
            Assert.Equal(1, (long)Call("api/markViewed", viewer, post)["result"][0]["viewCounts"]);
            // A second view by the same viewer is refused, and the count stays at 1.
            Assert.False((bool)Call("api/markViewed", viewer, post)["isSuccess"]);
            Assert.Equal(1, (int)Detail(author, post)["result"][0]["feeds"][0]["ViewCount"]);
        }
    }
}
