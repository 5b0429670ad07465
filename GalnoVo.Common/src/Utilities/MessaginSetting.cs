/*
 * Messaging audience choices, where NoOne takes 0 from OtherSettings.Off, matching its Display
 * name "0".
 */
namespace GalnoVo.Common.Utilities
{
    using GalnoVo.Common.Model;
    using System.ComponentModel.DataAnnotations;

    public enum MessaginSetting
    { 
        [Display(Name = "1")]
        Anyone = 1,

        [Display(Name = "2")]
        Following = 2,

        [Display(Name = "0")]
        NoOne = (int)OtherSettings.Off
    }
}
