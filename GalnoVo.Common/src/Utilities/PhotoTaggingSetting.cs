/*
 * Photo tagging audience choices 1 and 2, so the default zero names no member.
 */
namespace GalnoVo.Common.Utilities
{
   using GalnoVo.Common.Model;
    using System.ComponentModel.DataAnnotations;

    public enum PhotoTaggingSetting
    {
        [Display(Name = "1")]
        Anyone = 1,

        [Display(Name = "2")]
        Following = 2
    }
}
