using System.ComponentModel.DataAnnotations;

namespace GalnoVo.Common.Utilities
{
   /// <summary>
    /// Enumeration for login status code
    /// </summary>
    public enum LoginStausCode
    { 
        /// <summary>
        /// Valid user 
        /// </summary>
        [Display(Name = "1")]
        ValidUser = 1,

        /// <summary>
        /// invalid user
        /// </summary>
        [Display(Name = "2")]
        InValidUser = 2,

        /// <summary>
        /// blocked user
        /// </summary>
        [Display(Name = "3")]
        Blocked = 3,

        /// <summary>
        /// user not exist
        /// </summary>
        [Display(Name = "4")]
        UserNotExist = 4,


        /// <summary>
        /// Token not generated
        /// </summary>
        [Display(Name = "5")]
        TokenNotGenerated = 5,
    }
}
