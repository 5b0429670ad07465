using System.ComponentModel.DataAnnotations;

namespace GalnoVo.Common.Utilities
{
    /// <summary>
    /// Enumeration of request accepted types
    /// </summary>
    public enum FriendRequetTypes
    { 
        /// <summary>
        /// Gets or sets a value indicating whether friend request Accepted
        /// </summary>
        [Display(Name = "1")]
        Accept = 1,

        /// <summary>
        /// Gets or sets a value indicating whether friend request Rejected
        /// </summary>
        [Display(Name = "2")]
        Reject = 2
    }
}
