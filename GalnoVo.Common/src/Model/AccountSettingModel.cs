namespace GalnoVo.Common.Model
{
    /// <summary>
    /// Asks for the account settings of a user.
    /// </summary>
    public class RequestUserAccountSetting
    {
        public long UserId { get; set; }
    }

    /// <summary>
    /// A user's account settings, one value per SettingTypeMaster group. Each value is one of the
    /// setting enums: CommonNotificationSetting for LikeTagGroupId and CommentsGroupId,
    /// FollowRequestNotificationSetting for FollowerRequestGroupId, PhotoTaggingSetting for
    /// PhotoTagging, MessaginSetting for Messaging, and OtherSettings (0 off, 1 on) for the
    /// on/off settings. A UserId of 0 means no settings were found.
    /// </summary>
    public class ResponseUserAccountSetting
    {
        public long UserId { get; set; }
        public int LikeTagGroupId { get; set; }
        public int CommentsGroupId { get; set; }
        public int FollowerRequestGroupId { get; set; }
        public int ProtectMyPosts { get; set; }
        public int PhotoTagging { get; set; }
        public int FindByMail { get; set; }
        public int FindByZip { get; set; }
        public int Messaging { get; set; }
    }

    /// <summary>
    /// Changes one account setting: SettingType is a SettingTypeMaster value and Value the new
    /// value, from the enum of that group (see ResponseUserAccountSetting).
    /// </summary>
    public class RequestAccountSetting
    {
        public long UserId { get; set; }
        public int SettingType { get; set; }
        public int Value { get; set; }
    }
}
