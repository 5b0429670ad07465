using System.ComponentModel.DataAnnotations;

namespace GalnoVo.Common.Model
{
    /// <summary>
    /// Base for paged notification and feed requests; FeedRequest extends it with updatedDate.
    /// </summary>
    public class RequestNotification
    {
        /// <summary>
        /// User id
        /// </summary>
        public long userId { get; set; }
        /// <summary>
        /// page no
        /// </summary>
        public int pageNo { get; set; }
    }
    /// <summary>
    /// Inherits UserId, the acting user, from BlockUserCommonRequest; BlockedUserId is the target.
    /// </summary>
    public class BlockUserRequest:BlockUserCommonRequest

    {
        /// <summary>
        /// User who is blocked
        /// </summary>
        public long BlockedUserId { get; set; }
    }
    /// <summary>
    /// Remove Follower
    /// </summary>
    public class RemoveFolloerRequest : BlockUserCommonRequest
    {
        /// <summary>
        /// User whos is the follower
        /// </summary>
        public long FollowerUserId { get; set; }
    }

    /// <summary>
    /// Shared base carrying the id of the user who performs the block or removal.
    /// </summary>
    public class BlockUserCommonRequest
    {
        /// <summary>
        /// id 
        /// </summary>
        public long UserId { get; set; }
    }
}
