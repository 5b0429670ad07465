using System.ComponentModel.DataAnnotations;

namespace GalnoVo.Common.Utilities
{
    /// <summary>
    /// ProfileStateTypes copies these values and adds SwitchedAccount = 2, so keep 0 and 1 in
    /// place.
    /// </summary>
    public enum UserType
    {
        [Display(Name = "1")]
        Professional = 1,

        [Display(Name = "0")]
        Individual = 0
    }
}
