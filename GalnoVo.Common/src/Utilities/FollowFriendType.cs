namespace GalnoVo.Common.Utilities
{
    /// <summary>
    /// Result status of a follow, the same values as FriendRequestStatus: a protected account
    /// gets a request to accept, any other is followed at once.
    /// </summary>
    public enum FollowFriendType
    {
        FollowAllowAccept = (int)FriendRequestStatus.PENDING,

        Follow = (int)FriendRequestStatus.CONFIRMED
    }
}
