/*
 * Friend request states start at 0, and each Display name runs one higher, so PENDING (1) shows
 * "2".
 */
using System.ComponentModel.DataAnnotations;

namespace GalnoVo.Common.Utilities
{
    public enum FriendRequestStatus
    { 
        [Display(Name = "1")] 
        Not_Sent = 0,

        [Display(Name = "2")] 
        PENDING = 1,

        [Display(Name = "3")] 
        CONFIRMED = 2
    }
}
