namespace GalnoVo.Common.Utilities
{
    /// <summary>
    /// Follow notifications as stored in tblNotification.NotificationType: PR is a follow request
    /// waiting for approval, FF a follow that has started (or a request that was accepted).
    /// </summary>
    public enum PushNotificationType
    {
        PR = (int)PushType.FollowRequest,

        FF = (int)PushType.FollowRequestAccept
    }
}
