using System.ComponentModel.DataAnnotations;


namespace GalnoVo.Common.Utilities
{
    /// <summary>
    /// Enumeration for user status code
    /// </summary>
    public enum UserStatusCode
    { 
        /// <summary>
        /// Registered = 1, so 0 is not a defined status.
        /// </summary>
        [Display(Name = "1")]
        Registered = 1,

        [Display(Name = "2")]
        NotRegistered = 2,
    }
}
