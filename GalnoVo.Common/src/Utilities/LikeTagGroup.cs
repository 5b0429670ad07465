namespace GalnoVo.Common.Utilities
{
    /// <summary>
    /// Values of the stored LikeTagGroupId, the same as CommonNotificationSetting.
    /// </summary>
    public enum LikeTagGroup
    {
        OFF = (int)CommonNotificationSetting.Off,

        Friend = (int)CommonNotificationSetting.Following,

        Everyone = (int)CommonNotificationSetting.Everyone
    }
}
