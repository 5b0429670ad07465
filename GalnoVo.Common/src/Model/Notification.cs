using System;

namespace GalnoVo.Common.Model
{
    /// <summary>
    /// Identifies which notification to mark as read, by its unique key, its receiver and its push
    /// type.
    /// </summary>
    public class RequestReadNotification
    {
        public string UniqueKey { get; set; }
        public long ReceiverId { get; set; }
        public int pushType { get; set; }
    }

    /// <summary>
    /// The keys every push payload carries under "aps": the text shown, the badge count and the
    /// push type (a PushType value).
    /// </summary>
    public class NotificationDefaultKeys
    {
        public string alert { get; set; }
        public int badge { get; set; }
        public int pushType { get; set; }
    }

    /// <summary>
    /// Tells a device that its user has signed in elsewhere: the user id on top of the default
    /// keys, as PushTypeOne carries it.
    /// </summary>
    public class LogoutNotification : PushTypeOne
    {
    }

    /// <summary>
    /// Tells the receiver of a chat message who sent it; the badge is the receiver's unread chat
    /// count.
    /// </summary>
    public class ChatMessageNotification : NotificationDefaultKeys
    {
        public string senderName { get; set; }
        public long senderId { get; set; }
        public long receiverId { get; set; }
    }

    /// <summary>
    /// Carries a user id on top of the default notification keys.
    /// </summary>
    public class PushTypeOne : NotificationDefaultKeys
    {
        public long UserId { get; set; }
    }
    /// <summary>
    /// Carries a post id on top of the default notification keys.
    /// </summary>
    public class PushTypeTwo : NotificationDefaultKeys
    {
        public long UserPostId { get; set; }
    }

    /// <summary>
    /// Inherits every follow-notification field, plus the NotificationDefaultKeys base, and adds
    /// the accept or follow flag.
    /// </summary>
    public class RequestAcceptNotification : FollowFriendNotification
    {
        public bool IsFollow { get; set; }
    }
    public class FollowFriendNotification : NotificationDefaultKeys
    {
        public string UserName { get; set; }
        public int UserType { get; set; }
        public long ReceiverId { get; set; }
        public string ProfileImage { get; set; }
        public long UserId { get; set; }
        public long UserPostId { get; set; }
        public DateTime CreatedDate { get; set; }
        public string UniqueKey { get; set; }
    }

    /// <summary>
    /// Adds the media fields of the post being commented on to a follow-style notification.
    /// </summary>
    public class CommentNotification : FollowFriendNotification
    {
        public string FileUrl { get; set; }
        public int FileType { get; set; }
    }

    /// <summary>
    /// The property is named aps, so the serialized JSON nests the payload under an "aps" key.
    /// </summary>
    public class NotificationJsonResponseModels
    {
        public NotificationDefaultKeys aps { get; set; }
    }

    /// <summary>
    /// Generic form of the payload wrapper, so a specific notification type can sit under the same
    /// "aps" key.
    /// </summary>
    public class NotificationJsonResponse<T>
    {
        public T aps { get; set; }
    }

    public class NotificationList
    {
        public string Title { get; set; }
        public int PushType { get; set; }
        public string Json { get; set; }
        public string UseCase { get; set; }
    }

    /// <summary>
    /// Flat payload for a push notification. The constructor gives every string a non-null value
    /// except CreatedDate, which stays null until it is assigned.
    /// </summary>
    public class ResponseNotificationModel
    {
        private string _CreatedDate;
        public ResponseNotificationModel()
        {
            // Chained assignment sets all four strings to the same empty value.
            FileUrl = ProfileImage = UserName = UniqueKey = string.Empty;
            alert = string.Empty;
            // "default" is sent in the sound field unless a caller overrides it.
            sound = "default";
            // Chained assignment sets FileType, badge and pushType to zero. UserType is not set
            // and keeps its default of zero.
            FileType = badge = pushType = 0;
            ReceiverId = UserId = UserPostId = 0;
        }
        public string FileUrl { get; set; }
        public int FileType { get; set; }
        public string alert { get; set; }
        public int badge { get; set; }
        public int pushType { get; set; }
        public string sound { get; set; }
        public string UserName { get; set; }
        public int UserType { get; set; }
        public long ReceiverId { get; set; }
        public string ProfileImage { get; set; }
        public long UserId { get; set; }
        public long UserPostId { get; set; }
        public string CreatedDate
        {
            get { return _CreatedDate; }
            // The value is parsed and stored as a 24-hour "yyyy-MM-dd HH:mm:ss" string, so
            // "3/5/2024 7:08 PM" is stored as "2024-03-05 19:08:00". Parsing uses the current
            // culture. A null becomes "0001-01-01 00:00:00". Text that is not a date throws
            // FormatException from the setter.
            set { _CreatedDate = Convert.ToDateTime(value).ToString("yyyy-MM-dd HH:mm:ss"); }
        }
        public string UniqueKey { get; set; }
    }
}
