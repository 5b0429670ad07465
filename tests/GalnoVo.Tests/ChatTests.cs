/*
 * Drives the host's chat routes over HTTP, making new users in each test so that conversations
 * never overlap. Helpers make users who follow each other, send messages through saveChat, and
 * read history back through ChatHistory. The tests check ordering and paging, unread counts,
 * whether a user may chat, deleting messages and conversations, sharing posts and the push that
 * follows, refusal of a wrong token, the chat room page and the socket route.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Xunit;

namespace GalnoVo.Tests
{
    public class ChatTests
    {
        /// <summary>
        /// A separate client is needed to read the raw text and status codes of saveChat and
        /// ConnectSocket, which Api.Post would try to parse as a JSON object.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient { BaseAddress = new Uri(Api.BaseUrl), Timeout = TimeSpan.FromMinutes(3) };

        private static long Id(JObject user) { return (long)user["UserId"]; }
        private static string Token(JObject user) { return (string)user["TokenValue"]; }

        /// <summary>
        /// Two new users who follow each other (public accounts, so each follow makes them friends).
        /// </summary>
        private static JObject[] Friends()
        {
            JObject a = Api.NewUser(), b = Api.NewUser();
            // Each direction of the follow is asserted, and both are needed for the two users to
            // count as friends.
            Assert.True((bool)Api.Post("api/followFriend", new { UserId = Id(b), FollowByUserId = Id(a) }, Token(a))["isSuccess"]);
            Assert.True((bool)Api.Post("api/followFriend", new { UserId = Id(a), FollowByUserId = Id(b) }, Token(b))["isSuccess"]);
            return new[] { a, b };
        }

        private static void Say(JObject from, JObject to, string message)
        {
            // saveChat answers a bare true or false, which Api.Post does not take.
            Assert.Equal("true", SaveChat(from, to, message, Token(from)));
        }

        /// <summary>
        /// The token is passed separately from the sender so that a test can send a forged one. The
        /// raw response text is returned unparsed.
        /// </summary>
        private static string SaveChat(JObject from, JObject to, string message, string token)
        {
            // time is fixed at "10:00", and History reads it back unchanged. ChatType is 1 here,
            // while shared post cards come back with type 2.
            var request = new HttpRequestMessage(HttpMethod.Post, "api/Chat/saveChat")
            {
                Content = new StringContent(JsonConvert.SerializeObject(new { senderId = Id(from), receiverId = Id(to), message, time = "10:00", ChatType = 1 }), Encoding.UTF8, "application/json")
            };
            request.Headers.Add("token", token);
            return Client.SendAsync(request).Result.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// lastMessageId 0 asks for the newest page. An id instead returns messages older than that
        /// one, as the paging test shows.
        /// </summary>
        private static JObject History(JObject user, JObject friend, long lastMessageId = 0)
        {
            return Api.Post("api/Chat/ChatHistory", new { senderId = Id(user), receiverId = Id(friend), pageNo = 1, lastMessageId }, Token(user));
        }

        private static string[] Messages(JObject history)
        {
            // Keeps only the message text of each row, in the order the route returns them.
            return history["result"].Select(c => (string)c["message"]).ToArray();
        }

        [Fact]
        public void UsersListListsOtherUsersWithTheirUnreadCount()
        {
            JObject a = Api.NewUser(), b = Api.NewUser();
            // a and b do not follow each other, yet UsersList still lists b, with one unread
            // message.
            Say(b, a, "hello");

            var answer = Api.Get("api/Chat/UsersList?userId=" + Id(a), Token(a));

            Assert.True((bool)answer["isSuccess"]);
            // The requesting user never appears in their own list.
            Assert.DoesNotContain(answer["result"], u => (long)u["userId"] == Id(a));
            Assert.Equal(1, (int)answer["result"].Single(u => (long)u["userId"] == Id(b))["chatCount"]);
        }

        [Fact]
        public void SaveChatStoresTheMessageForTheReceiver()
        {
            var users = Friends();
            Say(users[0], users[1], "saved");

            // History is read from the receiver's side, which is why isReceive is expected to be
            // true.
            var chat = History(users[1], users[0])["result"].Single();

            Assert.Equal("saved", (string)chat["message"]);
            Assert.Equal(Id(users[0]), (long)chat["senderId"]);
            Assert.Equal("10:00", (string)chat["time"]);
            Assert.True((bool)chat["isReceive"]);
        }

        [Fact]
        public void ChatHistoryGivesTheConversationOldestFirst()
        {
            var users = Friends();
            Say(users[0], users[1], "one");
            Say(users[1], users[0], "two");

            var history = History(users[0], users[1]);

            Assert.True((bool)history["isSuccess"]);
            Assert.Equal(new[] { "one", "two" }, Messages(history));
            // self marks the rows the requesting user sent: "one" came from users[0], and "two"
            // did not.
            Assert.Equal(new[] { true, false }, history["result"].Select(c => (bool)c["self"]));
        }

        [Fact]
        public void ChatHistoryPagesBackFromTheOldestMessageHeld()
        {
            var users = Friends();
            // With eleven messages, the newest page holds ten of them, m2 to m11, oldest first, so
            // result[0] is m2. Asking for messages older than m2's id leaves only m1.
            for (int i = 1; i <= 11; i++)
                Say(users[0], users[1], "m" + i);

            var newest = History(users[0], users[1]);
            var older = History(users[0], users[1], (long)newest["result"][0]["id"]);

            Assert.Equal(Enumerable.Range(2, 10).Select(i => "m" + i), Messages(newest));
            Assert.Equal(new[] { "m1" }, Messages(older));
        }

        [Fact]
        public void UserChatHistoryGivesTheHistoryAndThatTheUserMayChat()
        {
            var users = Friends();
            Say(users[0], users[1], "hi");

            var result = Api.Post("api/Chat/UserChatHistory", new { senderId = Id(users[0]), receiverId = Id(users[1]) }, Token(users[0]))["result"];

            // Friends get Status 1 together with their history.
            Assert.Equal(1, (int)result["Status"]);
            Assert.Equal("hi", (string)result["ChatHistory"].Single()["message"]);
        }

        [Fact]
        public void UserChatHistoryTellsASenderWhoMayNoLongerChat()
        {
            JObject sender = Api.NewUser(), receiver = Api.NewUser();
            var request = new { senderId = Id(sender), receiverId = Id(receiver) };
            // Messaging 2: only friends may write.
            Assert.True((bool)Api.Post("api/changeAccountSetting", new { UserId = Id(receiver), SettingType = 8, Value = 2 }, Token(receiver))["isSuccess"]);
            // A sender who is not a friend of a friends-only receiver is expected to get Status 3.
            // Blocking the sender afterwards changes the status to 2.
            int friendsOnly = (int)Api.Post("api/Chat/UserChatHistory", request, Token(sender))["result"]["Status"];
            Api.Post("api/BlockUser", new { UserId = Id(receiver), BlockedUserId = Id(sender) }, Token(receiver));
            int blocked = (int)Api.Post("api/Chat/UserChatHistory", request, Token(sender))["result"]["Status"];

            Assert.Equal(3, friendsOnly);
            Assert.Equal(2, blocked);
        }

        [Fact]
        public void GetLastChatGivesTheNewestMessageOfEachConversation()
        {
            var users = Friends();
            JObject other = Api.NewUser();
            Say(users[0], users[1], "first");
            Say(users[1], users[0], "reply");
            Say(users[0], other, "later");

            var result = Api.Post("api/Chat/getLastChat", new { userId = Id(users[0]) }, Token(users[0]))["result"];

            // Conversations come newest first: the later message to the other user puts that
            // conversation ahead. The friend's row shows the newest message of that conversation,
            // the reply, not the first message.
            Assert.Equal(new[] { Id(other), Id(users[1]) }, result.Select(c => (long)c["UserId"]));
            Assert.Equal(new[] { "later", "reply" }, result.Select(c => (string)c["message"]));
        }

        [Fact]
        public void GetUserPostListsTheUsersPosts()
        {
            JObject user = Api.NewUser();
            // This post's id must be the only post that getUserPost lists for the user.
            long post = PostTests.CreatePost(user, Api.Unique("chatpost"));

            var result = Api.Post("api/Chat/getUserPost", new { userId = Id(user) }, Token(user))["result"];

            Assert.Equal(post, (long)result.Single()["UserPostId"]);
        }

        [Fact]
        public void FriendListListsOnlyFriendsWithTheirUnreadCount()
        {
            var users = Friends();
            JObject stranger = Api.NewUser();
            Say(users[1], users[0], "unread");
            // The stranger's message does not count: FriendList lists only users[1], whose one
            // unread message gives chatCount 1.
            Say(stranger, users[0], "from a stranger");

            // userId goes in the query string, and the body is empty.
            var answer = Api.Post("api/Chat/FriendList?userId=" + Id(users[0]), new { }, Token(users[0]));

            var friend = answer["result"].Single();
            Assert.Equal(Id(users[1]), (long)friend["userId"]);
            Assert.Equal(1, (int)friend["chatCount"]);
        }

        [Fact]
        public void ShareChatPostSendsThePostCardAndPushesTheReceiver()
        {
            var users = Friends();
            string title = Api.Unique("shared");
            long post = PostTests.CreatePost(users[0], title);

            var answer = Api.Post("api/Chat/shareChatPost", new { senderId = Id(users[0]), receiverId = Id(users[1]), UserPostId = post, message = "look", time = "10:05" }, Token(users[0]));

            // The answer is passed as the failure message, so a failed share shows what the route
            // said.
            Assert.True((bool)answer["isSuccess"], answer.ToString());
            var chat = History(users[1], users[0])["result"].Single();
            Assert.Equal(2, (int)chat["ChatType"]);
            Assert.Equal(post, (long)chat["UserPostId"]);
            // The shared chat's message is itself JSON, carrying the post's title and the caption
            // sent as message.
            var card = JObject.Parse((string)chat["message"]);
            Assert.Equal(title, (string)card["Title"]);
            Assert.Equal("look", (string)card["Caption"]);
            // The push must go to the receiver's device token, with pushType 9 and the sender's id
            // under aps.
            Assert.Contains(Api.Pushes(), p => (string)p["deviceKey"] == (string)users[1]["DeviceToken"]
                && (int)p["message"]["aps"]["pushType"] == 9 && (long)p["message"]["aps"]["senderId"] == Id(users[0]));
        }

        [Fact]
        public void ShareNewChatPostCreatesThePostToShare()
        {
            JObject user = Api.NewUser();

            // IsPublish is false, so the post exists only to be shared, yet getUserPost still
            // lists it.
            var answer = Api.Post("api/Chat/shareNewChatPost", new { UserId = Id(user), PostTitle = Api.Unique("new"), PostMessage = "for chat", IsPublish = false, Files = new[] { new { FileUrl = "http://127.0.0.1/files/new.jpg", FileType = 1 } } }, Token(user));

            Assert.True((bool)answer["isSuccess"], answer.ToString());
            Assert.Equal(2, (int)answer["result"]["ChatType"]);
            long post = (long)answer["result"]["UserPostId"];
            Assert.Contains(Api.Post("api/Chat/getUserPost", new { userId = Id(user) }, Token(user))["result"], p => (long)p["UserPostId"] == post);
        }

        [Fact]
        public void DeleteChatThreadRemovesTheMessageForBoth()
        {
            var users = Friends();
            Say(users[0], users[1], "keep");
            Say(users[0], users[1], "drop");
            // The message id comes from the sender's history, and deleteChatThread takes only that
            // id.
            long drop = (long)History(users[0], users[1])["result"].Single(c => (string)c["message"] == "drop")["id"];

            var answer = Api.Post("api/Chat/deleteChatThread", new { id = drop }, Token(users[0]));

            Assert.Equal("Chat removed successfully.", (string)answer["message"]);
            Assert.Equal(new[] { "keep" }, Messages(History(users[0], users[1])));
            // The message is gone from both users' histories, not only the sender's.
            Assert.Equal(new[] { "keep" }, Messages(History(users[1], users[0])));
        }

        [Fact]
        public void DeleteChatConversationHidesItOnlyForTheUser()
        {
            var users = Friends();
            Say(users[0], users[1], "one");
            Say(users[1], users[0], "two");

            // Only userId loses the conversation: that user's history and last-chat list become
            // empty, while the other user still sees both messages.
            var answer = Api.Post("api/Chat/deleteChatConversation", new { userId = Id(users[0]), senderId = Id(users[0]), receiverId = Id(users[1]) }, Token(users[0]));

            Assert.Equal("Chat removed successfully.", (string)answer["message"]);
            Assert.Empty(History(users[0], users[1])["result"]);
            Assert.Empty(Api.Post("api/Chat/getLastChat", new { userId = Id(users[0]) }, Token(users[0]))["result"]);
            Assert.Equal(new[] { "one", "two" }, Messages(History(users[1], users[0])));
        }

        [Fact]
        public void ChatRoutesRefuseAWrongToken()
        {
            var users = Friends();
            Say(users[0], users[1], "secret");

            var answer = History(users[0], users[1]);
            // The body is otherwise valid, so the refusal comes from the token alone.
            var refused = Api.Post("api/Chat/ChatHistory", new { senderId = Id(users[0]), receiverId = Id(users[1]) }, "wrong-token");

            Assert.True((bool)answer["isSuccess"]);
            Assert.False((bool)refused["isSuccess"]);
            Assert.Equal("Un authorized request", (string)refused["message"]);
            // The raw text of the forged save contains the refusal. The history check that follows
            // shows the forged message was never stored.
            Assert.Contains("Un authorized request", SaveChat(users[1], users[0], "forged", "wrong-token"));
            Assert.Equal(new[] { "secret" }, Messages(History(users[0], users[1])));
        }

        [Fact]
        public void ChatRoomPageShowsTheUsersName()
        {
            JObject user = Api.NewUser();
            // accountsetup sets the first and last names that the chat room page shows in its
            // heading.
            Api.Post("api/accountsetup", new { UserId = Id(user), FirstName = "Cora", LastName = "Room", ZipCode = "60601", RegistrationStep = 2 }, Token(user));

            Assert.Contains("Chat Room: Cora Room", Api.GetPage("Home/ChatRoom?userId=" + Id(user)));
        }

        [Fact]
        public void ConnectSocketRefusesAWrongTokenAndAnswersBadRequestWhenNoSocketOpens()
        {
            JObject user = Api.NewUser();

            // With a wrong token the route answers with the usual JSON refusal, which Api.Get can
            // parse.
            var refused = Api.Get("api/Chat/ConnectSocket?UserId=" + Id(user), "wrong-token");
            // A plain GET with a valid token carries no WebSocket upgrade, so no socket opens and
            // the route answers 400 Bad Request.
            var plain = new HttpRequestMessage(HttpMethod.Get, "api/Chat/ConnectSocket?UserId=" + Id(user));
            plain.Headers.Add("token", Token(user));

            Assert.Equal("Un authorized request", (string)refused["message"]);
            Assert.Equal(HttpStatusCode.BadRequest, Client.SendAsync(plain).Result.StatusCode);
        }
    }
}
