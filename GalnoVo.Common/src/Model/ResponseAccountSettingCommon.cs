using GalnoVo.Common.Model.FUser;

namespace GalnoVo.Common.Model
{
    public class ResponseAccountSettingCommon
    {
        public ResponseAccountSettingCommon()
        {
            // Both members start as empty objects rather than null.
            UserDetail = new User();
            Departments = new UserDepartments();
        }

        public User UserDetail { get; set; }
        public UserDepartments Departments { get; set; }

        public long UserId { get; set; }
        public string UserName { get; set; }
        public string ProfileImage { get; set; }
        /// <summary>
        /// A UserType value: 0 individual, 1 professional.
        /// </summary>
        public int UserType { get; set; }
        public string DeviceToken { get; set; }
        /// <summary>
        /// A DeviceTypes value: 1 for iOS, 2 for Android.
        /// </summary>
        public int DeviceType { get; set; }
        /// <summary>
        /// Number of chat messages the user has not read.
        /// </summary>
        public int unReadChat { get; set; }

        /// <summary>
        /// The user's settings: LikeTagGroupId and CommentsGroupId are CommonNotificationSetting
        /// values, FollowerRequestGroupId a FollowRequestNotificationSetting value and Messaging a
        /// MessaginSetting value.
        /// </summary>
        public int LikeTagGroupId { get; set; }
        public int CommentsGroupId { get; set; }
        public int FollowerRequestGroupId { get; set; }
        public int Messaging { get; set; }

        /// <summary>
        /// The three flags below describe the user's relation to the other user passed to
        /// GetUser (its FollowerId): a block between them, a confirmed follow between them, and
        /// post notifications turned on between them.
        /// </summary>
        public bool IsBlockedByUser { get; set; }
        public bool IsFriend { get; set; }
        public bool IsNotificationsOn { get; set; }
    }
}
