using System.ComponentModel.DataAnnotations;

namespace GalnoVo.Common.Utilities
{
    /// <summary>
    /// Push categories. All_Notifications = 0 is the default value, and the values are sent as
    /// integers, so keep the numbers stable.
    /// </summary>
    public enum PushType
    {
        All_Notifications = 0 ,

        FollowRequest = 1,

        Like = 2,

        NewPost = 3,

        FriendSuggestions = 4,

        UserTagged = 5,

        PostComment = 6 ,

        Logout = 7,

        FollowRequestAccept = 8,

        ChatMessage = 9,

        /// <summary>
        /// The names below are other names for the values above, used where notifications are
        /// stored.
        /// </summary>
        UserCreatedNewPost = NewPost,

        like = Like,

        TaggedInPost = UserTagged,

        comment = PostComment
    }
}
