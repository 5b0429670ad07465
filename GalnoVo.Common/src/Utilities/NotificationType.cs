namespace GalnoVo.Common.Utilities
{
    /// <summary>
    /// Notification kinds shown on the notification matrix page; each value is the PushType with
    /// the same meaning (CONNECTION_REQUEST = PushType.FollowRequest, FOLLOW =
    /// PushType.FollowRequestAccept...).
    /// </summary>
    public enum NotificationType
    {
        CONNECTION_REQUEST = (int)PushType.FollowRequest,

        POSTLIKED = (int)PushType.Like,

        POSTCREATED = (int)PushType.NewPost,

        FRIENDSUGGESTION = (int)PushType.FriendSuggestions,

        TAG = (int)PushType.UserTagged,

        COMMENT = (int)PushType.PostComment,

        LOGOUT = (int)PushType.Logout,

        FOLLOW = (int)PushType.FollowRequestAccept
    }
}
