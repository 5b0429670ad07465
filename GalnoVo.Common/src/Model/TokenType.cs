using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoVo.Common.Model
{
    /// <summary>
    /// The numeric value matches the Display name; Both = 3 is a separate value and is not combined
    /// from 1 and 2.
    /// </summary>
    public enum TokenType
    { 
        /// <summary>
        /// Gets or sets  TempToken in TokenType
        /// </summary>
        [Display(Name = "1")]
        TempToken =1,

        /// <summary>
        /// Gets or sets Session in TokenType
        /// </summary>
        [Display(Name = "2")]
        Session =2,

        /// <summary>
        /// Gets or sets Both in Token Type
        /// </summary>
        [Display(Name = "3")]
        Both=3,
    }
}
