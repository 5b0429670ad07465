/*
 * Saves the three registration steps of a user account to the database, each in its own
 * transaction on a new context. AccountSetup stores identity, location and interests, and picks
 * Individual or Professional from an optional identification number checked against an invite.
 * GettingStarted stores profile text and departments, and finishes a switched account. FinalStep
 * stores categories and Facebook friend ids, and mails invitations to outside addresses. Each
 * method looks the user up by UserId and returns IsSuccess false with IsEmailExist false when no
 * row exists. Each commits only on its success path and turns any exception into a rollback and a
 * failed result.
 */
using GalnoVo.Common.Interface;
using GalnoVo.Common.Model;
using GalnoVo.Common.Phase2.Model;
using GalnoVo.Common.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace GalnoVo.Infrastructure.Repository
{
    public class SignUpV1Repository : ISignUpV1Repository
    {
        /// <summary>
        /// Returns IsChangePending and IsSuccess true with the user's id, name and type once
        /// everything is saved. If a supplied identification number matches no invite for the
        /// stored email, it returns IsSuccess false with a message and commits nothing.
        /// </summary>
        public SignUpV1Result AccountSetup(AccountSetUpModelV2 model)
        {
            SignUpV1Result response = new SignUpV1Result();
            var date = DateTime.UtcNow;
            // Stays as this instance if the geocoding call below throws, so the non-null branch
            // further down then reads coordinates from it instead of writing the 0.0 fallback.
            RespCordinates objCordinates = new RespCordinates();

            using (GalnoVoContext context = new GalnoVoContext())
            {
                using (var trans = context.Database.BeginTransaction())
                {
                    try
                    {
                        // An exception from geocoding is caught right here, so account setup goes
                        // on with objCordinates left as it was.
                        try
                        {
                            // Joins the four parts with commas even when some are empty, e.g. City
                            // "A", State "", Country "C", ZipCode "D" gives "A,,C,D".
                            var input = model.City + "," + model.State + "," + model.Country + "," + model.ZipCode;
                            objCordinates = new CommonMethods().GetCordinates(input, 0);
                        }
                        catch (Exception ex)
                        {

                        }
                        // The row is tracked by the context, so the property changes below are
                        // written by the later SaveChanges calls.
                        var ObjUser = context.tblUsers.Where(x => x.UserId == model.UserId).FirstOrDefault();
                        if (ObjUser != null)
                        {
                            /**from here start identification check process **/
                            bool isMatch = false;
                            // With no identification number isMatch stays false and the user is
                            // set up as Individual below.
                            if(!string.IsNullOrEmpty(model.IdentificationNo))
                            {
                                // find in invite list that have email id and that identification no . if get result that mean its professional other way not a professional
                                var ObjInvite = context.tblInvites.Where(x => x.EmailId == ObjUser.EmailId && x.IdentificationNo == model.IdentificationNo).FirstOrDefault();
                                // The invite is matched on the email already stored for the user,
                                // which is read before EmailId is overwritten with model.EmailId.
                                if (ObjInvite != null)
                                {
                                    // this entry is valid other way user can't proceed further
                                    isMatch = true;
                                }
                            }
                            /** complete identifiaction check process **/

                            ObjUser.EmailId = model.EmailId;
                            // True when no identification number is given, or when one is given
                            // and matched an invite. The else-if below takes the only remaining
                            // case, a number with no match.
                            if ((!string.IsNullOrEmpty(model.IdentificationNo) && isMatch) || (string.IsNullOrEmpty(model.IdentificationNo)))
                            {
                                if (!string.IsNullOrEmpty(model.IdentificationNo))  // this is a professional
                                {
                                    ObjUser.UserType = (int)UserType.Professional;
                                    ObjUser.ProfileState = (int)ProfileStateTypes.Professional;
                                }
                                else // if not a professsional then user type is 0
                                {
                                    ObjUser.UserType = (int)UserType.Individual;
                                    ObjUser.ProfileState = (int)ProfileStateTypes.Individual;
                                }
                                // Stores the number as given, which is null or empty on the
                                // Individual path.
                                ObjUser.IdentificationNo = model.IdentificationNo;
                                ObjUser.FirstName = model.FirstName;
                                ObjUser.RegistrationStep = model.RegistrationStep;
                                // If both names are empty, LastName and UserName keep their stored
                                // values while FirstName is still overwritten.
                                if (!string.IsNullOrEmpty(model.LastName))
                                {
                                    ObjUser.LastName = model.LastName;
                                    ObjUser.UserName = model.FirstName + " " + model.LastName;
                                }
                                else if (!string.IsNullOrEmpty(model.FirstName))
                                {
                                    ObjUser.LastName = string.Empty;
                                    ObjUser.UserName = model.FirstName;
                                }
                                ObjUser.City = model.City;
                                ObjUser.State = model.State;
                                ObjUser.Country = model.Country;
                                ObjUser.ZipCode = model.ZipCode;
                                // objCordinates is null only when GetCordinates returned null.
                                // Then both coordinates are stored as the string 0.0.
                                if (objCordinates != null)
                                {
                                    ObjUser.latitude = Convert.ToString(objCordinates.latitude);
                                    ObjUser.longitude = Convert.ToString(objCordinates.longitude);
                                }
                                else
                                {
                                    ObjUser.latitude = "0.0";
                                    ObjUser.longitude = "0.0";
                                }

                                ObjUser.ProfileImage = model.ProfileImage;
                                // Profile fields are saved before the interest rows. All writes
                                // stay inside trans, so Rollback undoes them together if a later
                                // step throws.
                                context.SaveChanges();
                                // A null IntrestedDepartments list throws here, and the outer
                                // catch turns that into a rollback and a failed result.
                                foreach (var item in model.IntrestedDepartments)
                                {
                                    // Ids of zero or less are skipped.
                                    if (item > 0)
                                    {
                                        // Each row is saved at once, so this Any query sees it on
                                        // the next pass: a list such as [5, 5] adds one row. Ids
                                        // already linked to the user are left alone.
                                        if (!context.tblUserInterests.Any(x => x.InterestId == item && x.UserId == ObjUser.UserId))
                                        {
                                            tblUserInterest interest = new tblUserInterest();
                                            interest.UserId = ObjUser.UserId;
                                            interest.InterestId = item;
                                            interest.IsDeleted = false;
                                            interest.CreatedDate = date;
                                            interest.UpdatedDate = date;
                                            context.tblUserInterests.Add(interest);
                                            context.SaveChanges();

                                        }
                                    }
                                }



                                response.IsChangePending = true;
                                response.IsSuccess = true;
                                response.RegistrationStep = model.RegistrationStep;
                                response.UserId = ObjUser.UserId;
                                response.UserType = (int)ObjUser.UserType;
                                response.UserName = ObjUser.UserName;
                                response.IsIdentificationMatch = isMatch;
                                // IsProfessional mirrors isMatch, so both flags are false on the
                                // Individual path.
                                response.IsProfessional = isMatch;
                                // This is the only commit. The other branches leave the
                                // transaction to be disposed without it.
                                trans.Commit();
                            }
                            else if(!string.IsNullOrEmpty(model.IdentificationNo) && !isMatch)
                            {
                                response.IsSuccess = false;
                                response.RegistrationStep = model.RegistrationStep;
                                response.IsIdentificationMatch = false;
                                response.UserId = model.UserId;
                                response.UserType = 0;
                                response.Message = "Invalid entry, please make sure to use the identifiation number and email address that was provided in your professional referral email";
                            }
                        }
                        else
                        {
                            // No user has that id, so the response carries only the id and the
                            // failure flags.
                            response.IsSuccess = false;
                            response.UserId = model.UserId;
                            response.IsEmailExist = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Rollback undoes every SaveChanges made in this transaction, including
                        // interest rows already inserted.
                        trans.Rollback();
                        response.IsSuccess = false;
                        response.IsEmailExist = false;
                    }
                }
            }
            return response;
        }

        /// <summary>
        /// Stores profile text and departments for the user, moves a switched account to
        /// Professional, and returns the follow count with the result.
        /// </summary>
        public SignUpV1Result GettingStarted(GettingStarted model)
        {
            SignUpV1Result response = new SignUpV1Result();
            var date = DateTime.UtcNow;
            using (GalnoVoContext context = new GalnoVoContext())
            {
                using (var trans = context.Database.BeginTransaction())
                {
                    try
                    {
                        var ObjUser = context.tblUsers.Where(x => x.UserId == model.UserId).FirstOrDefault();
                        if (ObjUser != null)
                        {
                            ObjUser.Speciality = model.Speciality;
                            ObjUser.OtherSpeciality = model.OtherSpeciality;
                            ObjUser.Philosophy = model.Philosophy;
                            ObjUser.Bio = model.Bio;
                            ObjUser.RegistrationStep = model.RegistrationStep;
                            ObjUser.Education = model.Education;
                            context.SaveChanges();
                            // Departments follow the same pattern as interests in AccountSetup:
                            // ids of zero or less and ids already linked are skipped, and each new
                            // row is saved at once. A null Department list throws into the catch.
                            foreach (var item in model.Department)
                            {
                                if (item > 0)
                                {
                                    if (!context.tblUserDepartments.Any(x => x.DepartmentId == item && x.UserId == ObjUser.UserId))
                                    {
                                        tblUserDepartment department = new tblUserDepartment();
                                        department.UserId = ObjUser.UserId;
                                        department.DepartmentId = item;
                                        department.IsDeleted = false;
                                        department.CreatedDate = date;
                                        department.UpdatedDate = date;
                                        context.tblUserDepartments.Add(department);
                                        context.SaveChanges();
                                    }
                                }
                            }
                            // Only a SwitchedAccount profile changes state here. It becomes
                            // Professional, and RegistrationStep is forced to 3, overriding the
                            // step saved above; the response reports 3. Every other state keeps
                            // the step from the model.
                            switch (ObjUser.ProfileState)
                            {
                                case (int)ProfileStateTypes.SwitchedAccount: // profile state = 2 change pending
                                    response.IsChangeComplete = true;
                                    ObjUser.ProfileState = (int)ProfileStateTypes.Professional;
                                    ObjUser.RegistrationStep = 3;
                                    // This second save writes the state change inside the same
                                    // transaction, so it commits or rolls back with the rest.
                                    context.SaveChanges();
                                    response.RegistrationStep = 3;
                                    break;


                                default:
                                    response.RegistrationStep = model.RegistrationStep;
                                    break;
                            }
                            response.IsSuccess = true;
                            response.UserType = (int)ObjUser.UserType;
                            response.UserId = model.UserId;
                            response.UserName = ObjUser.UserName;
                            // Counts tblFollows rows whose FollowByUserId equals the requested
                            // UserId.
                            response.followCount = context.tblFollows.Count(x => x.FollowByUserId == model.UserId);
                            trans.Commit();
                        }
                        else
                        {
                            // Unlike the other two methods, the not-found result here also echoes
                            // the requested RegistrationStep.
                            response.IsSuccess = false;
                            response.RegistrationStep = model.RegistrationStep;
                            response.UserId = model.UserId;
                            response.IsEmailExist = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        trans.Rollback();
                        response.IsSuccess = false;
                        response.IsEmailExist = false;
                    }
                }
            }
            return response;
        }

        /// <summary>
        /// Stores the last registration step: the Facebook-friend flag, interest categories,
        /// Facebook friend ids and invitations to outside addresses. Then it returns the user's
        /// name, type, step and follow count.
        /// </summary>
        public SignUpV1Result FinalStep(FinalSetup model)
        {
            SignUpV1Result response = new SignUpV1Result();
            var date = DateTime.UtcNow;
            using (GalnoVoContext context = new GalnoVoContext())
            {
                using (var trans = context.Database.BeginTransaction())
                {
                    try
                    {
                        var ObjUser = context.tblUsers.Where(x => x.UserId == model.UserId).FirstOrDefault();
                        if (ObjUser != null)
                        {
                            ObjUser.IsFacebookFriend = model.IsFacebookFriend;
                            ObjUser.RegistrationStep = model.RegistrationStep;
                            context.SaveChanges();
                            // Category rows carry no dates or IsDeleted flag, unlike interests and
                            // departments. Ids of zero or less and ids already linked are skipped
                            // the same way.
                            foreach (var item in model.InterestedCategories)
                            {
                                if (item > 0)
                                {
                                    if (!context.tblUserCategories.Any(x => x.CategoryId == item && x.UserId == ObjUser.UserId))
                                    {
                                        tblUserCategory category = new tblUserCategory();
                                        category.UserId = ObjUser.UserId;
                                        category.CategoryId = item;
                                        context.tblUserCategories.Add(category);
                                        context.SaveChanges();
                                    }
                                }
                            }

                            // Friends are gathered into lstFb and saved with one AddRange. Any
                            // checks only rows already in the database, not lstFb, so a FacebookId
                            // repeated within one request is added once per occurrence.
                            if (model.FacebookFriends != null && model.FacebookFriends.Count > 0)
                            {
                                List<tblFacebookFriend> lstFb = new List<tblFacebookFriend>();
                                foreach (var item in model.FacebookFriends)
                                {
                                    // Entries with a null or empty FacebookId are ignored.
                                    if (!string.IsNullOrEmpty(item.FacebookId))
                                    {
                                        if (!context.tblFacebookFriends.Any(x => x.UserId == ObjUser.UserId && x.FacebookId == item.FacebookId))
                                        {
                                            tblFacebookFriend fb = new tblFacebookFriend();
                                            fb.CreatedDate = date;
                                            fb.FacebookId = item.FacebookId;
                                            fb.UserId = ObjUser.UserId;
                                            fb.IsDeleted = false;
                                            lstFb.Add(fb);
                                        }
                                    }
                                }
                                if (lstFb != null && lstFb.Count > 0)
                                {
                                    context.tblFacebookFriends.AddRange(lstFb);
                                    context.SaveChanges();
                                }
                            }
                            // here logic is for send invitation to outside peoples
                            List<EmailModel> lstEmail = new List<EmailModel>();
                            if (model.ProfessionalInvite != null && model.ProfessionalInvite.Count > 0)
                            {
                                List<tblInvite> lstInvite = new List<tblInvite>();
                                // The invitation template is read once. #name is blanked and
                                // #sender becomes the inviter's UserName, so every recipient gets
                                // the same body.
                                string Mailbody = new SignUpRepository().ReadEmailformats(MailerTypes.Invitation);
                                Mailbody = Mailbody.Replace("#name", "");
                                Mailbody = Mailbody.Replace("#sender", ObjUser.UserName);
                                foreach (var item in model.ProfessionalInvite)
                                {
                                    // Only non-empty addresses that pass IsValidEmailAddress get
                                    // an invite row and a mail. Others are dropped without any
                                    // message in the response.
                                    if (!string.IsNullOrEmpty(item) && item.IsValidEmailAddress())
                                    {
                                        tblInvite invite = new tblInvite();
                                        invite.EmailId = item;
                                        invite.InvitedBy = model.UserId;
                                        // These rows have an empty IdentificationNo, so they never
                                        // satisfy AccountSetup's identification match, which needs
                                        // a non-empty number.
                                        invite.IdentificationNo = "";
                                        invite.IsProfessional = false;
                                        invite.IsAccepted = false;
                                        invite.IsInvitedByAdmin = false;
                                        invite.IsDeleted = false;
                                        invite.CreatedDate = date;
                                        invite.UpdatedDate = date;
                                        lstInvite.Add(invite);
                                        lstEmail.Add(new EmailModel
                                        {
                                            mailType = (int)MailTypes.NORAMALINVITE,
                                            subject = Utility.MSG_TITLE_NORMAL_INVITATION,
                                            userEmail = item,
                                            userName = "",
                                            body = Mailbody
                                        });
                                    }
                                }
                                // mail send
                                if (lstEmail.Count > 0)
                                {
                                    // Mails are sent before the invite rows are saved and before
                                    // the commit. If a later step throws, the rows are rolled back
                                    // but the mails have already gone out.
                                    new CommonMethods().SendMails(lstEmail);
                                }
                                if (lstInvite.Count > 0)
                                {
                                    context.tblInvites.AddRange(lstInvite);
                                    context.SaveChanges();
                                }
                            }
                            response.IsSuccess = true;
                            response.UserType = (int)ObjUser.UserType;
                            response.RegistrationStep = model.RegistrationStep;
                            response.UserId = model.UserId;
                            response.UserName = ObjUser.UserName;
                            // Same count as in GettingStarted: tblFollows rows whose
                            // FollowByUserId is this user.
                            response.followCount = context.tblFollows.Count(x => x.FollowByUserId == model.UserId);
                            trans.Commit();
                        }
                        else
                        {
                            response.IsSuccess = false;
                            response.UserId = model.UserId;
                            response.IsEmailExist = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Rollback also discards categories, friends and invites already saved in
                        // this transaction.
                        trans.Rollback();
                        response.IsSuccess = false;
                        response.IsEmailExist = false;
                    }
                }
            }
            return response;
        }
    }
}
