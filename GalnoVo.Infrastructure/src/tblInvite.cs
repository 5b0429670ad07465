/*
 * Entity for an invitation sent by email, recording the inviter, invitee name and identification
 * number, and flags for professional, admin-sent, accepted and deleted.
 */
namespace GalnoVo.Infrastructure
{
    using System;
    
    public partial class tblInvite
    {
        public long InviteId { get; set; }
        /// <summary>
        /// InvitedBy is a plain nullable id with no navigation property, so loading the inviter
        /// needs a separate query.
        /// </summary>
        public Nullable<long> InvitedBy { get; set; }
        public string EmailId { get; set; }
        public string IdentificationNo { get; set; }
        public Nullable<bool> IsProfessional { get; set; }
        public Nullable<bool> IsAccepted { get; set; }
        public Nullable<bool> IsInvitedByAdmin { get; set; }
        public Nullable<bool> IsDeleted { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string FullName { get; set; }
    }
}
