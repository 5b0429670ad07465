using System.ComponentModel.DataAnnotations;

namespace GalnoVo.Common.Model
{
    /// <summary>
    /// Response Model of Delete Notification
    /// </summary>
    public class DeleteNotificationResponse
    {
        /// <summary>
        /// Success/ Fail message
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// Get and set success or failed
        /// </summary>
        public bool IsSuccess { get; set; }
    }
}
