/*
 * Runs the comment and reply routes end to end through Api.Post. Each test makes fresh users and a
 * post with PostTests.CreatePost, so its rows do not mix with other tests' rows. The helpers build
 * each request body from a user object's UserId and TokenValue. They either return the raw answer
 * or assert success and pull out the new row's id, which later calls in the same test depend on.
 * On the list routes, the tests treat isSuccess false as meaning nothing is left to list.
 */
using Newtonsoft.Json.Linq;
using System.Linq;
using Xunit;

namespace GalnoVo.Tests
{
    public class CommentTests
    {
        /// <summary>
        /// Returns the raw answer without checking it, so refusal tests such as the blank-text one
        /// can inspect isSuccess themselves.
        /// </summary>
        private static JObject Comment(JObject user, long post, string text)
        {
            return Api.Post("api/postComment", new { UserPostId = post, CommentText = text, CommentByUserId = (long)user["UserId"] }, (string)user["TokenValue"]);
        }

        private static long CommentId(JObject user, long post, string text)
        {
            var answer = Comment(user, post, text);
            // Passing the answer as the message puts the server's whole reply into the failure
            // output.
            Assert.True((bool)answer["isSuccess"], answer.ToString());
            // The answer carries a list of the post's comments, and its last row is taken as the
            // one just made. This relies on the answer listing the newest comment last.
            return (long)answer["result"].Last["CommentId"];
        }

        private static JObject Reply(JObject user, long comment, string text)
        {
            return Api.Post("api/commentReply", new { commentId = comment, CommentText = text, CommentByUserId = (long)user["UserId"] }, (string)user["TokenValue"]);
        }

        private static long ReplyId(JObject user, long comment, string text)
        {
            var answer = Reply(user, comment, text);
            Assert.True((bool)answer["isSuccess"], answer.ToString());
            // Same pattern as CommentId: the new reply is taken to be the last row of the answer.
            return (long)answer["result"].Last["CommentReplyId"];
        }

        private static JObject CommentList(JObject user, long post)
        {
            // Only page 1 is read, which is enough because no test puts more than two comments on
            // a post.
            return Api.Post("api/commentList", new { UserId = (long)user["UserId"], UserPostId = post, pageNo = 1 }, (string)user["TokenValue"]);
        }

        private static JObject ReplyList(JObject user, long comment)
        {
            return Api.Post("api/commentReplyList", new { commentId = comment, pageNo = 1 }, (string)user["TokenValue"]);
        }

        [Fact]
        public void PostCommentAnswersWithTheCommentsAndPushesToThePostOwner()
        {
            var owner = Api.NewUser();
            var commenter = Api.NewUser();
            long post = PostTests.CreatePost(owner, Api.Unique("commented"));
            var answer = Comment(commenter, post, "First!");
            Assert.Equal("First!", (string)answer["result"][0]["CommentText"]);
            Assert.Equal((long)commenter["UserId"], (long)answer["result"][0]["CommentByUserId"]);
            // Api.Pushes() yields the recorded push messages. The match needs the owner's device
            // token, this post's id and pushType 6, so a push from another test's post cannot
            // satisfy it.
            Assert.Contains(Api.Pushes(), p => (string)p["deviceKey"] == (string)owner["DeviceToken"]
                && (long)p["message"]["aps"]["UserPostId"] == post && (int)p["message"]["aps"]["pushType"] == 6);
        }

        [Fact]
        public void PostCommentWithBlankTextIsRefused()
        {
            var user = Api.NewUser();
            long post = PostTests.CreatePost(user, Api.Unique("blank"));
            // Text of only spaces is refused. The follow-up list call failing shows nothing was
            // stored, since a post with no comments answers isSuccess false.
            Assert.False((bool)Comment(user, post, "  ")["isSuccess"]);
            Assert.False((bool)CommentList(user, post)["isSuccess"]);
        }

        [Fact]
        public void CommentListGivesThePostsCommentsOldestFirst()
        {
            var owner = Api.NewUser();
            long post = PostTests.CreatePost(owner, Api.Unique("thread"));
            CommentId(Api.NewUser(), post, "one");
            CommentId(owner, post, "two");
            var result = CommentList(owner, post)["result"];
            Assert.Equal(new[] { "one", "two" }, result.Select(c => (string)c["CommentText"]).ToArray());
            // totalCount is read from the first row and counts all of the post's comments, here 2.
            Assert.Equal(2, (int)result[0]["totalCount"]);
        }

        [Fact]
        public void UpdatePostedCommentChangesTheText()
        {
            var user = Api.NewUser();
            long post = PostTests.CreatePost(user, Api.Unique("edited"));
            long comment = CommentId(user, post, "typo");
            var other = Api.NewUser();
            // A different user tries to overwrite the comment. Its answer is not checked; only the
            // text read back afterwards, which must still be "typo".
            Api.Post("api/UpdatePostedComment", new { UserPostId = post, commentId = comment, CommentText = "overwritten", CommentByUserId = (long)other["UserId"] }, (string)other["TokenValue"]);
            Assert.Equal("typo", (string)CommentList(user, post)["result"][0]["CommentText"]);
            var answer = Api.Post("api/UpdatePostedComment", new { UserPostId = post, commentId = comment, CommentText = "fixed", CommentByUserId = (long)user["UserId"] }, (string)user["TokenValue"]);
            Assert.True((bool)answer["isSuccess"], answer.ToString());
            Assert.Equal("fixed", (string)CommentList(user, post)["result"][0]["CommentText"]);
        }

        [Fact]
        public void DeleteCommentTakesItOffThePost()
        {
            var user = Api.NewUser();
            long post = PostTests.CreatePost(user, Api.Unique("uncommented"));
            long comment = CommentId(user, post, "gone soon");
            var answer = Api.Post("api/deleteComment", new { commentId = comment }, (string)user["TokenValue"]);
            Assert.True((bool)answer["isSuccess"], answer.ToString());
            // With its only comment gone, the list answers isSuccess false and the post detail's
            // CommentCount drops back to 0.
            Assert.False((bool)CommentList(user, post)["isSuccess"]);
            var detail = Api.Post("api/userPostDetail", new { UserPostId = post, UserId = (long)user["UserId"] }, (string)user["TokenValue"]);
            Assert.Equal(0, (int)detail["result"][0]["feeds"][0]["CommentCount"]);
        }

        [Fact]
        public void CommentReplyAnswersWithTheRepliesAndCountsOnTheComment()
        {
            var owner = Api.NewUser();
            var replier = Api.NewUser();
            long post = PostTests.CreatePost(owner, Api.Unique("replied"));
            long comment = CommentId(owner, post, "question");
            var answer = Reply(replier, comment, "answer");
            Assert.Equal("answer", (string)answer["result"][0]["ReplyText"]);
            Assert.Equal((long)replier["UserId"], (long)answer["result"][0]["UserId"]);
            // The reply also shows on the parent comment's row in the comment list, as totalReply
            // 1.
            Assert.Equal(1, (int)CommentList(owner, post)["result"][0]["totalReply"]);
        }

        [Fact]
        public void CommentReplyListGivesTheRepliesOldestFirst()
        {
            var user = Api.NewUser();
            long post = PostTests.CreatePost(user, Api.Unique("replies"));
            long comment = CommentId(user, post, "start");
            ReplyId(user, comment, "one");
            ReplyId(Api.NewUser(), comment, "two");
            var result = ReplyList(user, comment)["result"];
            Assert.Equal(new[] { "one", "two" }, result.Select(r => (string)r["ReplyText"]).ToArray());
            // Replies come back oldest first whoever wrote them, and the first row's totalCount
            // covers both.
            Assert.Equal(2, (int)result[0]["totalCount"]);
        }

        [Fact]
        public void DeleteCommentReplyTakesItOffTheComment()
        {
            var user = Api.NewUser();
            long post = PostTests.CreatePost(user, Api.Unique("unreplied"));
            long comment = CommentId(user, post, "start");
            long reply = ReplyId(user, comment, "gone soon");
            var stranger = Api.NewUser();
            // A user who did not write the reply is refused. The reply list still succeeding
            // afterwards shows the reply survived.
            Assert.False((bool)Api.Post("api/deleteCommentReply", new { CommentReplyId = reply, UserId = (long)stranger["UserId"] }, (string)stranger["TokenValue"])["isSuccess"]);
            Assert.True((bool)ReplyList(user, comment)["isSuccess"]);
            var answer = Api.Post("api/deleteCommentReply", new { CommentReplyId = reply, UserId = (long)user["UserId"] }, (string)user["TokenValue"]);
            Assert.True((bool)answer["isSuccess"], answer.ToString());
            // Once the owner deletes the only reply, the reply list answers isSuccess false.
            Assert.False((bool)ReplyList(user, comment)["isSuccess"]);
        }
    }
}
