using System.ComponentModel.DataAnnotations;

namespace GalnoVo.Common.Model
{
    /// <summary>
    /// Enumeration of choices including active, deactive, blocked and date range
    /// </summary>
    public enum ChoiceTypes
    {
        /// <summary>
        /// Gets or sets active choice
        /// </summary>
        [Display(Name = "1")]
        Active = 0,

        /// <summary>
        /// Gets or sets ActiveWithDateRange choice
        /// </summary>
        [Display(Name = "2")]
        ActiveWithDateRange = 1,

        /// <summary>
        /// Gets or sets DeActive choice
        /// </summary>
        [Display(Name = "3")]
        Deactive = 2,

        /// <summary>
        /// Gets or sets Blocked choice
        /// </summary>
        [Display(Name = "4")]
        Blocked = 3
    }
}
