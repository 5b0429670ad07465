namespace GalnoVo.Common.Utilities
{
    /// <summary>
    /// Who may tag the user, compared with the stored LikeTagGroupId; the values are those of
    /// CommonNotificationSetting (0 is off).
    /// </summary>
    public enum Privacy
    {
        FriendsOnly = (int)CommonNotificationSetting.Following,

        AnyOne = (int)CommonNotificationSetting.Everyone
    }
}
