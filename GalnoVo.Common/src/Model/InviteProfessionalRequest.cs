using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace GalnoVo.Common.Model
{
    /// <summary>
    /// Class to define invite professionals
    /// </summary>
    public class InviteProfessional
    {
        /// <summary>
        /// Name of user
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// User Email Id
        /// </summary>
        public string UserEmailId { get; set; }
    }
    /// <summary>
    /// Request model of invite professionals
    /// </summary>
    public class RequestInviteProfessional
    {
        /// <summary>
        /// Gets or sets User Id
        /// </summary>
        public long UserId { get; set; }
        /// <summary>
        /// Invite Users in the format of JSON
        /// </summary>
        public List<InviteProfessional> InviteUser { get; set; }
    }
}
