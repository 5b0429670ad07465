using GalnoVo.Common.Model;
using System.ComponentModel.DataAnnotations;

namespace GalnoVo.Common.Utilities
{
    /// <summary>
    /// Enumeration of different setting of notification for user.
    /// Currently it is used for, photo tagging, like tag and comments
    /// </summary>
    public enum CommonNotificationSetting
    {
        /// <summary>
        /// Gets or sets a value indicating Value
        /// </summary>
        [Display(Name = "1")]
        Off = (int)OtherSettings.Off,

        /// <summary>
        /// Gets or sets a value indicating Value
        /// </summary>
        [Display(Name = "2")]
        Following = (int)OtherSettings.On,

        /// <summary>
        /// Gets or sets a value indicating Value
        /// </summary>
        [Display(Name = "3")]
        Everyone = 2
    }
}
