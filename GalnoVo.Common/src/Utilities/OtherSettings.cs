using System.ComponentModel.DataAnnotations;

namespace GalnoVo.Common.Utilities
{
    /// <summary>
    /// Enumeration of off and on setting types
    /// </summary>
    public enum OtherSettings
    {
        /// <summary>
        /// Gets or sets a value indicating Value
        /// </summary>
        [Display(Name = "1")]
        Off = 0,

        /// <summary>
        /// Gets or sets a value indicating Value
        /// </summary>
        [Display(Name = "2")]
        On = 1
    }
}
