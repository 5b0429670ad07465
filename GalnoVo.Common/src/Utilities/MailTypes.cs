using System.ComponentModel.DataAnnotations;

namespace GalnoVo.Common.Utilities
{
    /// <summary>
    /// Enumeration of mail types
    /// </summary>
    public enum MailTypes
    {
        /// <summary>
        /// normal invite user
        /// </summary>
        [Display(Name = "1")] 
        NORAMALINVITE = 1
    }
}
