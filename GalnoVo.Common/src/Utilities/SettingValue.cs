namespace GalnoVo.Common.Utilities
{
    /// <summary>
    /// Values of the stored CommentsGroupId, the same as CommonNotificationSetting. They are int
    /// constants rather than an enum, so they compare with the stored value without a cast.
    /// </summary>
    public static class SettingValue
    {
        public const int OFF = (int)CommonNotificationSetting.Off;

        public const int Friend = (int)CommonNotificationSetting.Following;

        public const int Everyone = (int)CommonNotificationSetting.Everyone;
    }
}
