using System.ComponentModel.DataAnnotations;

namespace GalnoVo.Common.Model
{
    /// <summary>
    /// Response model of change usertype
    /// </summary>
    public class ChangeUserTypeResponse
    {
        /// <summary>
        /// get and sets response message
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Get and set user type is changed or not
        /// </summary>
        public bool IsSuccess { get; set; }
    }
}
