using System.ComponentModel.DataAnnotations;

namespace GalnoVo.Common.Utilities
{
    /// <summary>
    /// Enumeration for department types
    /// </summary>
    public enum DepartmentTypes
    { 
        /// <summary>
        /// Training department type
        /// </summary>
        [Display(Name = "1")]
        Training = 1,

        /// <summary>
        /// Pilates department type
        /// </summary>
        [Display(Name = "2")]
        Pilates = 2,

        /// <summary>
        /// Nutrition department type
        /// </summary>
        [Display(Name = "3")] 
        Nutrition = 3,

        /// <summary>
        /// Yoga department type
        /// </summary>
        [Display(Name = "4")] 
        Yoga = 4,

        /// <summary>
        /// rehabilitation department type
        /// </summary>
        [Display(Name = "5")] 
        Rehabilitation = 5
    }
}
