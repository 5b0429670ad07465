using System.ComponentModel.DataAnnotations;

namespace GalnoVo.Common.Utilities
{
    /// <summary>
    /// Values start at 1 and equal their Display names, so 0 is not a valid device.
    /// </summary>
    public enum DeviceTypes
    {  
        /// <summary>
        /// Gets or sets IOS in DeviceType
        /// </summary>
        [Display(Name = "1")]
        IOS = 1,

        /// <summary>
        /// Gets or sets Android in DeviceType
        /// </summary>
        [Display(Name = "2")]
        Android = 2 
    }
}
