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
        Video = 2,

        /// <summary>
        /// Upper-case names for the same two values.
        /// </summary>
        [Display(Name = "1")]
        IMAGE = Image,

        [Display(Name = "2")]
        VIDEO = Video
    }
}
