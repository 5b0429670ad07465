/*
 * Checks that a like through likeUserPost is counted in the answer's totalLike and sends a push
 * naming the liked post to the post owner's device.
 */
using Xunit;

namespace GalnoVo.Tests
{
    public class LikeTests
    {
        [Fact]
        public void LikeUserPostCountsTheLikeAndPushesToTheOwner()
        {
            var owner = Api.NewUser();
            var liker = Api.NewUser();
            long post = PostTests.CreatePost(owner, Api.Unique("liked"));
            var answer = Api.Post("api/likeUserPost", new { UserId = (long)liker["UserId"], UserPostId = post, isLike = true }, (string)liker["TokenValue"]);
            Assert.Equal(1, (int)answer["result"][0]["totalLike"]);
            Assert.Contains(Api.Pushes(), p => (string)p["deviceKey"] == (string)owner["DeviceToken"]
                && (long)p["message"]["aps"]["UserPostId"] == post);
        }
    }
}
