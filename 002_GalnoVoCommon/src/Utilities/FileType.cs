using System.ComponentModel.DataAnnotations;

namespace GalnoVo.Common.Utilities
{
    /// <summary>
    /// Media kind of an upload; each Display name matches its value.
    /// </summary>
    public enum FileType
    { 
        [Display(Name = "1")] 
        Image = 1,

        [Display(Name = "2")] 
        Video = 2
    }
}
