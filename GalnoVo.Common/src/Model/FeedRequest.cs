using System.ComponentModel.DataAnnotations;

namespace GalnoVo.Common.Model
{
    /// <summary>
    /// This is model for response of feed
    /// </summary>
    
    public class FeedRequest:RequestNotification
    {
        /// <summary>
        /// Get/set updated date
        /// </summary>
        public string updatedDate { get; set; }
    }

    
}
