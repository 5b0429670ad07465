/*
 * Declares shared helpers: two SendMails overloads, one for a batch of EmailModel items and one
 * for a single address, subject and body, and GetUser, whose FollowerId defaults to 0.
 */
using GalnoVo.Common.Model;
using System.Collections.Generic;

namespace GalnoVo.Common.Interface
{
    public interface ICommonMethods
    {
        void SendMails(List<EmailModel> mails);
        void SendMails(string email, string subject, string body);
        ResponseAccountSettingCommon GetUser(long UserId, long FollowerId = 0);
    }
}
