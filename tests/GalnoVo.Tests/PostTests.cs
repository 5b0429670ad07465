using Newtonsoft.Json.Linq;
using Xunit;

namespace GalnoVo.Tests
{
    public class PostTests
    {
        internal static long CreatePost(JObject user, string title, bool isPrivate = false)
        {
            var answer = Api.Post("api/createuserpost", new
            {
                UserId = (long)user["UserId"],
                PostTitle = title,
                PostMessage = "Message of " + title,
                IsPublish = true,
                IsPrivate = isPrivate,
                Files = new[] { new { FileUrl = "http://127.0.0.1/files/" + title + ".jpg", FileType = 1 } }
            }, (string)user["TokenValue"]);
            Assert.True((bool)answer["isSuccess"], answer.ToString());
            return (long)answer["result"][0]["UserPostId"];
        }

        [Fact]
        public void CreateUserPostGivesEachPostItsOwnId()
        {
            var user = Api.NewUser();
            long first = CreatePost(user, Api.Unique("post"));
            long second = CreatePost(user, Api.Unique("post"));
            Assert.True(first > 0);
            Assert.Equal(first + 1, second);
        }

        [Fact]
        public void CreateUserPostWithoutTitleOrMessageIsRefused()
        {
            var user = Api.NewUser();
            var answer = Api.Post("api/createuserpost", new { UserId = (long)user["UserId"], PostTitle = " ", PostMessage = "" }, (string)user["TokenValue"]);
            Assert.False((bool)answer["isSuccess"]);
        }
    }
}
