using System.ComponentModel.DataAnnotations;

namespace GalnoVo.Common.Model
{
    /// <summary>
    /// This is the SecurityKey Model
    /// </summary>
    public class SecurityKeys 
    {
        /// <summary>
        /// Gets or Sets the Status
        /// </summary>
        public bool status { get; set; }
        /// <summary>
        /// Gets or sets the Security key
        /// </summary>
        public string SecurityKey { get; set; }
        /// <summary>
        /// Gets or Sets the Security IV
        /// </summary>
        public string SecurityIV { get; set; }
    }
}
