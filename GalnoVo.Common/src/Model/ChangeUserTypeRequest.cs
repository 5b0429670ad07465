using System.ComponentModel.DataAnnotations;

namespace GalnoVo.Common.Model
{
    /// <summary>
    /// Request Model of change user type
    /// </summary>
   public class ChangeUserTypeRequest
    {
        /// <summary>
        /// Gets or sets User Id
        /// </summary>        
        public long UserId { get; set; }

        /// <summary>
        /// Gets or sets user  type
        /// </summary>
        public int UserType { get; set; }
    }
}
