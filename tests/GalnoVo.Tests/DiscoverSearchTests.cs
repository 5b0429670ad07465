/*
 * Checks the discover and search routes against users and posts that each test creates. Each test
 * tags its data with a unique text from Api.Unique, so its rows can be told apart in a database
 * other tests also write to. Discover routes are read through AllPages; search routes are read
 * from page 1 only, since the tag narrows them to the test's own rows. The last two tests check
 * that blocked users on either side are left out of all five routes, and private posts out of the
 * post routes.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace GalnoVo.Tests
{
    public class DiscoverSearchTests
    {
        /// <summary>
        /// A new user named First Last (the sign-up step that sets the name).
        /// </summary>

        /// <summary>
        /// The rows of every page of a discover job, each row once by its key (the database is
        /// shared, so what a test made may be on any page, and rows made meanwhile push the others
        /// down); page(answer) picks the rows out of one answer.
        /// </summary>
        private static List<JToken> AllPages(string route, JObject user, string key, Func<JObject, IEnumerable<JToken>> page)
        {
            // Rows are keyed by the id field named in key, so a row seen again on a later page
            // replaces the earlier copy instead of being counted twice. Callers only use Single,
            // Intersect and DoesNotContain on the result, so the order of Values is not relied on.
            var rows = new Dictionary<long, JToken>();
            // The walk stops at the first page with no rows, and otherwise after page 999.
            for (int pageNo = 1; pageNo < 1000; pageNo++)
            {
                var answer = Api.Post(route, new { userId = (long)user["UserId"], pageNo = pageNo }, (string)user["TokenValue"]);
                // An empty result array is caught before page runs, because the selectors for the
                // users and V2 routes index result[0], which would fail on an empty array. Either
                // kind of empty page ends the walk.
                var found = ((JArray)answer["result"]).Count == 0 ? new List<JToken>() : page(answer).ToList();
                if (found.Count == 0)
                    break;
                foreach (var row in found)
                    rows[(long)row[key]] = row;
            }
            return rows.Values.ToList();
        }

        private static List<JToken> DiscoverUsers(JObject user)
        {
            return AllPages("api/discoverUsersList", user, "UserId", a => a["result"][0]["DiscoverUsers"]);
        }

        private static List<JToken> DiscoverPosts(JObject user)
        {
            return AllPages("api/DiscoverPosts", user, "UserPostId", a => a["result"]);
        }

        private static List<JToken> DiscoverPostsV2(JObject user)
        {
            return AllPages("api/DiscoverPostsV2", user, "UserPostId", a => a["result"][0]["feeds"]);
        }

        private static List<JToken> SearchUser(JObject user, string text)
        {
            // Only page 1 of the search is read; the unique tag keeps the matches down to the few
            // rows the test made.
            return Api.Post("api/searchuser", new { UserId = (long)user["UserId"], SearchText = text, pageNo = 1 }, (string)user["TokenValue"])["result"].ToList();
        }

        private static List<JToken> SearchUserPost(JObject user, string text, params int[] categories)
        {
            // Category ids go as CategoryList. With none given, an empty list is sent, and the
            // test expects no category filter then.
            return Api.Post("api/SearchUserPost", new { userId = (long)user["UserId"], Search = text, CategoryList = categories, pageNo = 1 }, (string)user["TokenValue"])["result"].ToList();
        }


        private static void Block(JObject user, JObject blocked)
        {
            var answer = Api.Post("api/BlockUser", new { UserId = (long)user["UserId"], BlockedUserId = (long)blocked["UserId"] }, (string)user["TokenValue"]);
            Assert.True((bool)answer["isSuccess"], answer.ToString());
        }

        private static IEnumerable<long> Ids(IEnumerable<JToken> rows, string name)
        {
            return rows.Select(r => (long)r[name]);
        }

        [Fact]
        public void DiscoverUsersListGivesOtherUsersWithTheirLatestPostAndFollowState()
        {
            string tag = Api.Unique("du");
            var asker = Api.NamedUser("Asker", tag);
            var followed = Api.NamedUser("Followed", tag);
            var other = Api.NamedUser("Other", tag);
            PostTests.CreatePost(followed, tag + "first", category: 1);
            PostTests.CreatePost(followed, tag + "latest", category: 1);
            // Api.Follow(followed, asker) makes the asker a follower of followed. The test expects
            // that row's RequestStatus to be 4, against 1 for a user the asker does not follow.
            Api.Follow(followed, asker);

            var users = DiscoverUsers(asker);
            var row = users.Single(u => (long)u["UserId"] == (long)followed["UserId"]);
            // Followed has two posts, and the row carries the later title, so the row shows the
            // newest post.
            Assert.Equal(tag + "latest", (string)row["PostTitle"]);
            Assert.Equal(4, (int)row["RequestStatus"]);
            Assert.Equal(1, (int)users.Single(u => (long)u["UserId"] == (long)other["UserId"])["RequestStatus"]);
        }

        [Fact]
        public void DiscoverPostsGivesOtherUsersPostsWithTheirCategories()
        {
            string tag = Api.Unique("dp");
            var asker = Api.NamedUser("Asker", tag);
            var first = Api.NamedUser("First", tag);
            var second = Api.NamedUser("Second", tag);
            long one = PostTests.CreatePost(first, tag + "one", category: 1);
            long two = PostTests.CreatePost(second, tag + "two", category: 2);

            var posts = DiscoverPosts(asker);
            // Each post's Category list holds exactly the one category given at creation. UserName
            // is the named user's full name, here "Second " plus the tag.
            Assert.Equal(1, (int)posts.Single(p => (long)p["UserPostId"] == one)["Category"].Single()["CategoryId"]);
            var row = posts.Single(p => (long)p["UserPostId"] == two);
            Assert.Equal(2, (int)row["Category"].Single()["CategoryId"]);
            Assert.Equal("Second " + tag, (string)row["UserName"]);
        }

        [Fact]
        public void DiscoverPostsV2GivesFeedRowsWithCommentsAndCategories()
        {
            string tag = Api.Unique("dv");
            var asker = Api.NamedUser("Asker", tag);
            var owner = Api.NamedUser("Owner", tag);
            var commenter = Api.NamedUser("Commenter", tag);
            long post = PostTests.CreatePost(owner, tag + "post", category: 3);
            // The comment goes through postComment directly so it can carry the tag, and the V2
            // feed row should list it under feedcommentList.
            Api.Post("api/postComment", new { UserPostId = post, CommentText = "Nice " + tag, CommentByUserId = (long)commenter["UserId"] }, (string)commenter["TokenValue"]);

            var feed = DiscoverPostsV2(asker).Single(f => (long)f["UserPostId"] == post);
            Assert.Equal((long)owner["UserId"], (long)feed["UserId"]);
            Assert.Equal(3, (int)feed["mappedCategory"].Single()["Id"]);
            Assert.Equal("Nice " + tag, (string)feed["feedcommentList"].Single()["comment"]);
            // CreatePost derives the file URL from the title, so a title of the tag plus "post"
            // gives the files folder URL ending in the tag followed by post.jpg.
            Assert.Equal("http://127.0.0.1/files/" + tag + "post.jpg", (string)feed["Files"].Single()["FileUrl"]);
        }

        [Fact]
        public void SearchUserFindsTheOtherUsersWhoseNameHasTheText()
        {
            string tag = Api.Unique("su");
            var asker = Api.NamedUser("Asker", tag);
            var found = Api.NamedUser("Found", tag);
            // This user's name carries a different unique text, so the search for tag must skip
            // it. The asker, who shares the tag, is left out as the one asking.
            Api.NamedUser("Missed", Api.Unique("other"));

            var users = SearchUser(asker, tag);
            Assert.Equal(new[] { (long)found["UserId"] }, Ids(users, "UserId"));
            Assert.Equal("Found " + tag, (string)users[0]["UserName"]);
        }

        [Fact]
        public void SearchUserPostSelectsByTextAndCategory()
        {
            string tag = Api.Unique("sp");
            var asker = Api.NamedUser("Asker", Api.Unique("asker"));
            var owner = Api.NamedUser("Owner", Api.Unique("owner"));
            long first = PostTests.CreatePost(owner, tag + "first", category: 1);
            long second = PostTests.CreatePost(owner, tag + "second", category: 2);
            PostTests.CreatePost(owner, Api.Unique("untagged"), category: 2);

            // Both tagged posts match, newest first, so the later "second" leads. The untagged
            // post shares category 2 but not the text, so the category filter 2 leaves only
            // "second".
            Assert.Equal(new[] { second, first }, Ids(SearchUserPost(asker, tag), "UserPostId"));
            Assert.Equal(new[] { second }, Ids(SearchUserPost(asker, tag, 2), "UserPostId"));
        }

        [Fact]
        public void TheAskingUserAndUsersBlockedEitherWayAreLeftOut()
        {
            string tag = Api.Unique("bl");
            var asker = Api.NamedUser("Asker", tag);
            var blocked = Api.NamedUser("Blocked", tag);
            var blocker = Api.NamedUser("Blocker", tag);
            var own = PostTests.CreatePost(asker, tag + "own", category: 1);
            var hidden = new[] { PostTests.CreatePost(blocked, tag + "blocked", category: 1), PostTests.CreatePost(blocker, tag + "blocker", category: 1) };
            // The asker blocks one user and another user blocks the asker, covering both
            // directions.
            Block(asker, blocked);
            Block(blocker, asker);
            var left = new[] { (long)asker["UserId"], (long)blocked["UserId"], (long)blocker["UserId"] };
            var leftPosts = hidden.Concat(new[] { own }).ToArray();

            Assert.Empty(Ids(DiscoverUsers(asker), "UserId").Intersect(left));
            // All three users carry the tag in their names, so an empty search shows the asker and
            // both blocked users are dropped.
            Assert.Empty(SearchUser(asker, tag));
            Assert.Empty(Ids(DiscoverPosts(asker), "UserPostId").Intersect(leftPosts));
            Assert.Empty(Ids(DiscoverPostsV2(asker), "UserPostId").Intersect(leftPosts));
            // The three posts all start with the tag, so every match would be one of the excluded
            // posts.
            Assert.Empty(SearchUserPost(asker, tag));
        }

        [Fact]
        public void PrivatePostsAreLeftOut()
        {
            string tag = Api.Unique("pr");
            var asker = Api.NamedUser("Asker", tag);
            var owner = Api.NamedUser("Owner", tag);
            long shown = PostTests.CreatePost(owner, tag + "public", category: 1);
            long hidden = PostTests.CreatePost(owner, tag + "private", isPrivate: true, category: 1);

            // The private post is newer than the public one, yet the discover row still shows the
            // public title, so private posts are skipped when picking the latest post.
            Assert.Equal(tag + "public", (string)DiscoverUsers(asker).Single(u => (long)u["UserId"] == (long)owner["UserId"])["PostTitle"]);
            Assert.DoesNotContain(hidden, Ids(DiscoverPosts(asker), "UserPostId"));
            Assert.DoesNotContain(hidden, Ids(DiscoverPostsV2(asker), "UserPostId"));
            // Search by tag matches both posts' titles but returns only the public one.
            Assert.Equal(new[] { shown }, Ids(SearchUserPost(asker, tag), "UserPostId"));
        }
    }
}
