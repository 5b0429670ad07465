using System.ComponentModel.DataAnnotations;

namespace GalnoVo.Common.Utilities
{
    /// <summary>
    /// Email = 0 is the default value, so an unset login type reads as Email; each Display name is
    /// one above its value, e.g. Facebook = 1 shows "2".
    /// </summary>
    public enum LoginTypes
    {
        /// <summary>
        /// Gets or sets Email as LoginType
        /// </summary>
        [Display(Name = "1")]
        Email = 0,

        /// <summary>
        /// Gets or sers Facebook as LoginType
        /// </summary>
        [Display(Name = "2")]
        Facebook = 1,

        /// <summary>
        /// Gets or sets Apple as LoginType
        /// </summary>
        [Display(Name = "3")]
        Apple = 2  
    }
}
