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
        Individual = 0,

        /// <summary>
        /// Other names for the same two values: a Doctor is a professional, a USER an individual.
        /// </summary>
        [Display(Name = "1")]
        Doctor = Professional,

        [Display(Name = "0")]
        USER = Individual
    }
}
