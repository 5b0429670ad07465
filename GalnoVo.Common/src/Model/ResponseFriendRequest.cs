using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoVo.Common.Model
{
    /// <summary>
    /// THis is the class used as response Object for Accept/ Reject Friend Request
    /// </summary>
    public class ResponseFriendRequest
    {
        /// <summary>
        /// Status starts at 0 and IsSuccess at false, so an untouched response reads as a failure.
        /// </summary>
        public ResponseFriendRequest()
        {
            this.Message = string.Empty;
            this.Status = 0;
        }
        /// <summary>
        /// Get and Set Message
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// Get and set Status
        /// </summary>
        public int Status { get; set; }
        /// <summary>
        /// Get and set IsSuccess flag
        /// </summary>
        public bool IsSuccess { get; set; }
    }
}
