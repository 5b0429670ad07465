/*
 * Request and response shapes for reporting users and handling feedback: a report from one user
 * against another, feedback with an optional reply, and lists of reported users with their
 * messages. The feedback constructors start the strings empty and UserId at zero.
 */
using System.Collections.Generic;

namespace GalnoVo.Common.Model
{
    #region Request Models
    public class ReportUserRequest
    {
        public long ReportedByUserId { get; set; }
        public long ReportedToUserId { get; set; }
        public string ReportMessage { get; set; }

    }
    public class FeedDetailRequest
    {
        public long FeedId { get; set; }
    }
    /// <summary>
    /// Derives from FeedbackRequest, so the base constructor runs first. This constructor then sets
    /// the same inherited message, image and user fields again, along with FeedbackReply.
    /// </summary>
    public class UserFeedbackReplyRequest : FeedbackRequest
    {
        public UserFeedbackReplyRequest()
        {
            FeedbackReply = string.Empty;
            FeebackMessage = string.Empty;
            FeedBackImage = string.Empty;
            UserId = 0;
        }
        public string FeedbackReply { get; set; }
    }
    public class FeedbackRequest
    {
        public FeedbackRequest()
        {
            FeebackMessage = string.Empty;
            FeedBackImage = string.Empty;
            IsReplied = false;
            UserId = 0;
        }
        public bool IsReplied { get; set; }
        public long UserFeedbackId { get; set; }
        public string FeebackMessage { get; set; }
        public string FeedBackImage { get; set; }
        /// <summary>
        /// Nullable, so a feedback need not name a user. The constructor still starts it at 0
        /// rather than null.
        /// </summary>
        public long? UserId { get; set; }
    }
    #endregion
    #region Response Models
    public class ReportedUserList
    {
        public string Username { get; set; }
        public int ReportedCount { get; set; }
        public int ReportedToUserId { get; set; }
        public long UserId { get; set; }
    }
    public class ReportedUserSearch
    {
        public string searchText { get; set; }
    }
    public class UserProfileReposrtedUser
    {
        /// <summary>
        /// Starts the message list empty so callers can add to it without a null check. _AdminUser
        /// stays null until it is set.
        /// </summary>
        public UserProfileReposrtedUser()
        {
            _reporstedmessage = new List<ReportedMessage>();
        }
        public AdminUserModel _AdminUser { get; set; }
        public List<ReportedMessage> _reporstedmessage { get; set; }
    }
    public class ReportedMessage
    {
        public string UserName { get; set; }
        public string ReportMessage { get; set; }
    }
    public class FeedbackIndexRequest
    {
        public string searchText { get; set; }
        public int pageNumber { get; set; }
        public int pageSize { get; set; }
    }
    #endregion
}
