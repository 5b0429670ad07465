using GalnoVo.Common.Model;
using System.ComponentModel.DataAnnotations;

namespace GalnoVo.Common.Utilities
{
    /// <summary>
    /// Enumeration for ProfileState
    /// </summary>
    public enum ProfileStateTypes
    { 

        /// <summary>
        /// Gets or sets Individual state in ProfileState
        /// </summary>
        [Display(Name = "1")]
        Individual = (int)UserType.Individual,

        /// <summary>
        /// Gets or sets Professional state in ProfileState
        /// </summary>
        [Display(Name = "2")]
        Professional = (int)UserType.Professional,

        /// <summary>
        /// Gets or sets SwittchedAccount state in ProfileState
        /// </summary>
        [Display(Name = "3")]
        SwitchedAccount = 2 
    }
}
