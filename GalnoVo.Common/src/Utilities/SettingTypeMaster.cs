/*
 * Setting kinds numbered 1 to 8, each Display name equal to its number as text. Group IDs and
 * single features share this one sequence, so zero names none.
 */
using System.ComponentModel.DataAnnotations;

namespace GalnoVo.Common.Utilities
{
    public enum SettingTypeMaster
    { 
        [Display(Name = "1")] 
        LikeTagGroupId = 1,

        [Display(Name = "2")] 
        CommentsGroupId = 2,

        [Display(Name = "3")] 
        FollowerRequestGroupId = 3,

        [Display(Name = "4")] 
        ProtectMyPosts = 4,

        [Display(Name = "5")] 
        PhotoTagging = 5,

        [Display(Name = "6")] 
        FindByMail = 6,

        [Display(Name = "7")] 
        FindByZip = 7,

        [Display(Name = "8")] 
        Messaging = 8
    }
}
