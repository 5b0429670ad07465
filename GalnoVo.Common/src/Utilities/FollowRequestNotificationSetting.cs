using GalnoVo.Common.Model;
using System.ComponentModel.DataAnnotations;

namespace GalnoVo.Common.Utilities
{
    /// <summary>
    /// Enumeration of follow request notification setting for user
    /// </summary>
    public enum FollowRequestNotificationSetting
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
        Everyone = (int)OtherSettings.On
    }
}
