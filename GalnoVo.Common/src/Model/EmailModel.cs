using System.ComponentModel.DataAnnotations;

namespace GalnoVo.Common.Model
{
    /// <summary>
    /// This is model for saving sent email on the server
    /// </summary>
   public class EmailModel
    {
        /// <summary>
        /// Email Id of the user
        /// </summary>
        public string userEmail { get; set; }
        /// <summary>
        /// Username
        /// </summary>
        public string userName { get; set; }
        /// <summary>
        /// Subject 
        /// </summary>
        public string subject { get; set; }
        /// <summary>
        /// Body of email
        /// </summary>
        public string body { get; set; }
        /// <summary>
        /// maiil type
        /// </summary>
        public int mailType { get; set; }
    }
    
}
