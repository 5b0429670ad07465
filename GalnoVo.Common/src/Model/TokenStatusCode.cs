using System.ComponentModel.DataAnnotations;

namespace GalnoVo.Common.Model
{
    /// <summary>
    /// Enumeration of TokenStatus code
    /// </summary>
    public enum TokenStatusCode
    {
        /// <summary>
        /// Gets or sets a value indicating invalid TokenStatus code
        /// </summary>
        [Display(Name = "-1")]
        Invalid = 0,

        /// <summary>
        /// Gets or sets a value indicating success TokenStatus code
        /// </summary>
        [Display(Name = "1")]
        Success = 1,

        /// <summary>
        /// Gets or sets a value indicating failure TokenStatus code
        /// </summary>
        [Display(Name = "2")]
        Failed = 2
    }
}
