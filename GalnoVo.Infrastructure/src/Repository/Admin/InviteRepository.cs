/*
 * Records invitations sent by the administration and lists referral requests for the admin pages.
 * InviteUsers picks one mail template depending on whether the invitation is professional and
 * fills it in for each invitee. Inside a database transaction it stores one tblInvite row for each
 * invitee that has an email address. It sends the emails only after that transaction commits.
 * AdminInvite passes the paging and search values to a stored procedure and maps the rows it
 * returns to AdminReferralRequestModel.
 */
using GalnoVo.Common.Interface.Admin;
using GalnoVo.Common.Model;
using GalnoVo.Common.Model.Admin;
using GalnoVo.Common.Utilities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace GalnoVo.Infrastructure.Repository.Admin
{
    public class InviteRepository : IInviteRepository
    {
        public bool InviteUsers(InviteRequest request)
        {
            bool response = false;
            try
            {
                using (var ctx = new GalnoVoContext())
                {
                    using (var transaction = ctx.Database.BeginTransaction())
                    {
                        try
                        {
                            string templateFile = string.Empty;
                            if (request.IsProfessional)
                            {
                                templateFile = MailerTypes.Professional_Invitation;
                            }
                            else
                            {
                                templateFile = MailerTypes.Invitation;
                            }
                            SignUpRepository urepository = new SignUpRepository();
                            // The template is read once, and the sender placeholder is replaced
                            // once before the loop, so every invitee's body starts from this
                            // shared text.
                            string mailFormat = urepository.ReadEmailformats(templateFile);
                            mailFormat = mailFormat.Replace("#sender", "Galnovo Administration");
                            List<tblInvite> invites = new List<tblInvite>();
                            List<EmailModel> emailModels = new List<EmailModel>();


                            foreach (var item in request.InviteeList)
                            {
                                tblUser user = ctx.tblUsers.Where(x => x.EmailId == item.EmailId).FirstOrDefault();

                                // Invitees with a null or empty EmailId are skipped entirely: no
                                // invite row is stored and no email is queued for them.
                                if (String.IsNullOrEmpty(item.EmailId) == false)
                                {


                                    EmailModel mailModel = new EmailModel();
                                    tblInvite data = new tblInvite();
                                    data.EmailId = item.EmailId;
                                    mailModel.userEmail = item.EmailId;
                                    if (request.IsProfessional)
                                    {
                                        // Professional invites get a generated identification
                                        // number, which is also written into the mail body as
                                        // #profid. Other invites store an empty string.
                                        data.IdentificationNo = CommonFunction.RandomString();
                                    }
                                    else
                                    {
                                        data.IdentificationNo = string.Empty;
                                    }


                                    mailModel.subject = Utility.MSG_TITLE_NORMAL_INVITATION;

                                    // Each body starts again from mailFormat, so names and ids
                                    // filled in for one invitee never carry over to the next.
                                    string body = mailFormat;
                                    body = body.Replace("#name", item.Name);
                                    // #emailid and #profid are replaced only for professional
                                    // invites. For a normal invite, any such markers in the
                                    // template stay as they are.
                                    if (request.IsProfessional)
                                    {
                                        body = body.Replace("#emailid", item.EmailId);
                                        body = body.Replace("#profid", data.IdentificationNo);
                                    }




                                    // InvitedBy holds 0 rather than a user id, and
                                    // IsInvitedByAdmin carries the fact that the administration
                                    // sent the invitation.
                                    data.InvitedBy = 0;
                                    data.FullName = item.Name;
                                    data.IsProfessional = request.IsProfessional;
                                    data.IsAccepted = false;
                                    data.IsInvitedByAdmin = true;
                                    data.IsDeleted = false;
                                    data.CreatedDate = System.DateTime.UtcNow;
                                    data.UpdatedDate = System.DateTime.UtcNow;
                                    invites.Add(data);

                                    mailModel.body = body;
                                    emailModels.Add(mailModel);


                                }


                            }

                            // All invite rows are inserted in one SaveChanges inside the
                            // transaction, so either every row is stored or none is.
                            ctx.tblInvites.AddRange(invites);
                            ctx.SaveChanges();
                            transaction.Commit();

                            // Mails are sent only after the commit, so no email goes out for
                            // invites that failed to store.
                            CommonMethods mailsender = new CommonMethods();
                            mailsender.SendMails(emailModels);
                            response = true;
                        }
                        catch (Exception ex)
                        {
                            // A failure before the commit undoes the inserts, and the exception is
                            // then rethrown to the caller.
                            transaction.Rollback();
                            throw ex;
                        }

                    }

                }

                // True is returned only when storing and sending both finished without an
                // exception. Failures reach the caller as exceptions, never as false.
                return response;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public List<AdminReferralRequestModel> AdminInvite(AdminRefferedUserRequest request)
        {


            try
            {
                using (var ctx = new GalnoVoContext())
                {
                    // @SearchText is sent as DBNull when searchText is null, because a
                    // SqlParameter with a null value is not passed to the procedure as SQL NULL.
                    // Page number and size are passed exactly as the caller gave them.
                    return ctx.Database.SqlQuery<AdminReferralRequestModel>("EXEC usp_GetAdminReferralRequest @UserType,@SearchText,@PageNo,@PageSize",
                    new SqlParameter("@UserType", request.UserType),
                    new SqlParameter("@SearchText", (object)request.searchText ?? DBNull.Value),
                    new SqlParameter("@PageNo", request.pageNumber),
                    new SqlParameter("@PageSize", request.pageSize)
                    ).ToList();
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


    }
}
