/*
 * Chat status codes 1 to 3, with each Display name repeating its number as text.
 */
using System.ComponentModel.DataAnnotations;

namespace GalnoVo.Common.Model.Chat
{
    public enum ChatStatus
    {
        [Display(Name = "1")]
        Acknowledgment = 1,

        [Display(Name = "2")]
        Message = 2,

        [Display(Name = "3")]
        Error = 3
    }
}
