using GalnoVo.Common.Utilities;

namespace GalnoVo.Common.Model
{
    /// <summary>
    /// Groups the values that the login and chat code uses under one name. Each value is the one
    /// of the matching type in GalnoVo.Common.Utilities.
    /// </summary>
    public static class Enums
    {
        /// <summary>
        /// Device kinds as int constants, so they can be assigned to an int deviceType without a
        /// cast; the values are those of DeviceTypes.
        /// </summary>
        public static class DeviceTypes
        {
            public const int IPhone = (int)Utilities.DeviceTypes.IOS;

            public const int Android = (int)Utilities.DeviceTypes.Android;
        }

        /// <summary>
        /// Push kinds; the values are those of PushType.
        /// </summary>
        public enum NotificationTypes
        {
            PushLogout = (int)PushType.Logout
        }

        /// <summary>
        /// Media kind of a post: FileType holds 1 (image) and 2 (video); a post with more than
        /// one attachment is marked with 3.
        /// </summary>
        public enum PostAttachedType
        {
            MultipleAttachments = 3
        }

        /// <summary>
        /// Kind of a chat message; the values are those of ChatTypes.
        /// </summary>
        public enum ChatType
        {
            SharePost = (int)ChatTypes.SharedPost
        }
    }
}
