using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace GalnoVo.Common.Model
{
    /// <summary>
    /// THis is the class used as Request Object for Accept/ Reject Friend Request
    /// </summary>
    public class RequestFriendRequest
    {
        /// <summary>
        /// CreatedDate is taken in UTC at construction, so a deserialized request without a date
        /// carries the moment it was built, not the moment it was sent.
        /// </summary>
        public RequestFriendRequest()
        {
            this.FollowByUserId = 0;
            this.UserId = 0;            
            this.IsAccept = false;
            // UniqueId starts empty; an empty value matches no pending request.
            this.UniqueId = string.Empty;
            this.CreatedDate = DateTime.UtcNow;
        }
       
        /// <summary>
        /// Friend Request CreatedDate
        /// </summary>
        public DateTime CreatedDate { get; set; }
        /// <summary>
        /// Unique Id that defines the unique request for accepting/rejecting connection
        /// </summary>
        public string UniqueId { get; set; }
        /// <summary>
        /// Id of User who is sending the frienrequest- clcik on follow button
        /// </summary>
        public long FollowByUserId { get; set; }
        /// <summary>
        /// UserId from whom we need to accept the request
        /// </summary>
        public long UserId { get; set; }
        /// <summary>
        /// Is accept flag for taking action
        /// </summary>
        public bool IsAccept { get; set; }
    }
}
