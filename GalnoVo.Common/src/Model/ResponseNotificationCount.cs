using System.ComponentModel.DataAnnotations;

namespace GalnoVo.Common.Model
{
    /// <summary>
    /// Response model of get all notifications
    /// </summary>
    public class ResponseNotificationCount
    {
        /// <summary>
        /// Only followCount is set; the other counts default to 0 and the cloud settings to null.
        /// </summary>
        public ResponseNotificationCount()
        {
            this.followCount = 0;
        }
        /// <summary>
        /// Get and set no of home notification count
        /// </summary>
        public int homeNotifications { get; set; }
        /// <summary>
        /// Get and set no of other notification count
        /// </summary>
        public int otherNotifications { get; set; }
        /// <summary>
        /// Get and set no of chat notification count
        /// </summary>
        public int chatNotifications { get; set; }

        /// <summary>
        /// Get and set follow notification count
        /// </summary>
        public int followCount { get; set; }
        /// <summary>
        /// cloud name
        /// </summary>
        public string cloudName { get; set; }
        /// <summary>
        /// Cloud apikey
        /// </summary>
        public string cloudApiKey { get; set; }
        /// <summary>
        /// cloud secretkey
        /// </summary>
        public string cloudSecretKey { get; set; }
    }
}
