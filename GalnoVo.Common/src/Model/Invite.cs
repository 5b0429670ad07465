/*
 * Carries a batch of invitations, with a user type plus a name, email and code for each invitee,
 * and a request that drops one invitee from such a list by its Index.
 */
using System;
using System.Collections.Generic;

namespace GalnoVo.Common.Model
{
    public class InviteModel
    {
        public int UserType { get; set; }
        public List<InviteDetailModel> InviteList { get; set; }
    }
    public class InviteDetailModel
    {
        public string Name { get; set; }
        public string EmailId { get; set; }
        public string Code { get; set; }
    }

    public class RemoveInviteeModel
    {
        public int Index { get; set; }
        public List<InviteDetailModel> InviteList { get; set; }
    }
}
