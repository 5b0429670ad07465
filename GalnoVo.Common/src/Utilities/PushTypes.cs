namespace GalnoVo.Common.Utilities
{
    /// <summary>
    /// Push sent to Facebook friends when a user joins; it is a friend suggestion.
    /// </summary>
    public enum PushTypes
    {
        AddFollowFriend = (int)PushType.FriendSuggestions
    }
}
