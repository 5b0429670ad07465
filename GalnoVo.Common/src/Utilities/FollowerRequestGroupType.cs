namespace GalnoVo.Common.Utilities
{
    /// <summary>
    /// Values of the stored FollowerRequestGroupId, the same as FollowRequestNotificationSetting.
    /// </summary>
    public enum FollowerRequestGroupType
    {
        EveryBody = (int)FollowRequestNotificationSetting.Everyone
    }
}
