using System.ComponentModel.DataAnnotations;

namespace GalnoVo.Common.Model
{
    /// <summary>
    /// Response Model pf block user
    /// </summary>
    public class BlockUserResponse
    {
        /// <summary>
        /// Get and set response message
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Get and set true/false
        /// </summary>
        public bool IsSuccess { get; set; }
    }
}
