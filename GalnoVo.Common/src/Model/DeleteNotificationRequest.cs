using System.ComponentModel.DataAnnotations;

namespace GalnoVo.Common.Model
{
    /// <summary>
    /// Request model of delete notification
    /// </summary>
    public class DeleteNotificationRequest
    {
        /// <summary>
        /// Gets and set UserId
        /// </summary>
        public long UserId { get; set; }

        /// <summary>
        /// Get and Set NotificationId to be deleted
        /// </summary>
        public long NotificationId { get; set; }
    }
}
