/*
 * Handles per-user account settings, notification read marks, logout, a user and device check, and
 * professional invitations against GalnoVoContext. Each method opens its own context, reads or
 * changes rows, and commits with a single SaveChanges. The methods with a try block log the
 * message and the request through ErrorLog and then rethrow. Settings live in one tblSettings row
 * per UserId, and changeSetting needs that row to exist already. ProfessionalInvitation stores a
 * tblInvite with a generated IdentificationNo, and AccountSwitch later looks up that code together
 * with the user's stored email to make the account professional.
 */
using GalnoVo.Common.Interface;
using GalnoVo.Common.Model;
using GalnoVo.Common.Utilities;
using System;
using System.Linq;

namespace GalnoVo.Infrastructure.Repository
{
    public class AccountSettingRepository : IAccountSetting
    {
        #region Account Setting
        /// <summary>
        /// When the user has no settings row, the response keeps its default values, so a missing
        /// row cannot be told apart from a row whose settings are all zero.
        /// </summary>
        public ResponseUserAccountSetting getUserAccountSetting(RequestUserAccountSetting request)
        {
            ResponseUserAccountSetting data = new ResponseUserAccountSetting();
            using (GalnoVoContext db = new GalnoVoContext())
            {
                try
                {
                    var setting = db.tblSettings.Where(x => x.UserId == request.UserId).FirstOrDefault();
                    if (setting != null)
                    {
                        // The row was found by matching UserId, so Value is present here.
                        data.UserId = setting.UserId.Value;
                        data.LikeTagGroupId = setting.LikeTagGroupId ?? 0;
                        data.CommentsGroupId = setting.CommentsGroupId ?? 0;
                        data.FollowerRequestGroupId = setting.FollowerRequestGroupId ?? 0;
                        // Only a stored true maps to On. Both false and null map to Off, and the
                        // same holds for FindByMail and FindByZip.
                        data.ProtectMyPosts = (int)(setting.ProtectMyPosts == true ? OtherSettings.On : OtherSettings.Off);
                        data.PhotoTagging = setting.PhotoTagging ?? 0;
                        data.FindByMail = (int)(setting.FindByMail == true ? OtherSettings.On : OtherSettings.Off);
                        data.FindByZip = (int)(setting.FindByZip == true ? OtherSettings.On : OtherSettings.Off);
                        data.Messaging = setting.Messaging ?? 0;
                    }
                    return data;
                }
                catch (System.Exception ex)
                {
                    ExtensionMethods.ErrorLog(ex.Message, "AccountSettingRepository.cs", "getUserAccountSetting", request);
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Returns false and saves nothing when the settings row is missing, when SettingType is
        /// not a known SettingTypeMaster, or when Value is not a member of the enum that belongs to
        /// that setting. For example, a Messaging request whose Value is not defined in
        /// MessaginSetting returns false before any field is touched.
        /// </summary>
        public bool changeSetting(RequestAccountSetting request)
        {
            using (GalnoVoContext db = new GalnoVoContext())
            {
                try
                {
                    var setting = db.tblSettings.Where(x => x.UserId == request.UserId).FirstOrDefault();
                    if (setting == null)
                    {
                        return false;
                    }
                    // Both derived values are computed up front for every case, but a field is
                    // written only after the IsDefined check for that case has passed.
                    short value = (short)request.Value;
                    // Used by the three on/off settings. Any Value other than OtherSettings.On
                    // stores false, and the IsDefined check has already limited Value to a member
                    // of OtherSettings.
                    bool isOn = request.Value == (int)OtherSettings.On;
                    switch ((SettingTypeMaster)request.SettingType)
                    {
                        case SettingTypeMaster.LikeTagGroupId:
                            if (!Enum.IsDefined(typeof(CommonNotificationSetting), request.Value)) return false;
                            setting.LikeTagGroupId = value;
                            break;
                        case SettingTypeMaster.CommentsGroupId:
                            if (!Enum.IsDefined(typeof(CommonNotificationSetting), request.Value)) return false;
                            setting.CommentsGroupId = value;
                            break;
                        case SettingTypeMaster.FollowerRequestGroupId:
                            if (!Enum.IsDefined(typeof(FollowRequestNotificationSetting), request.Value)) return false;
                            setting.FollowerRequestGroupId = value;
                            break;
                        case SettingTypeMaster.ProtectMyPosts:
                            if (!Enum.IsDefined(typeof(OtherSettings), request.Value)) return false;
                            setting.ProtectMyPosts = isOn;
                            break;
                        case SettingTypeMaster.PhotoTagging:
                            if (!Enum.IsDefined(typeof(PhotoTaggingSetting), request.Value)) return false;
                            setting.PhotoTagging = value;
                            // The numeric choice and the AnyOnePhotoTagging flag are written
                            // together so the two always agree.
                            setting.AnyOnePhotoTagging = request.Value == (int)PhotoTaggingSetting.Anyone;
                            break;
                        case SettingTypeMaster.FindByMail:
                            if (!Enum.IsDefined(typeof(OtherSettings), request.Value)) return false;
                            setting.FindByMail = isOn;
                            break;
                        case SettingTypeMaster.FindByZip:
                            if (!Enum.IsDefined(typeof(OtherSettings), request.Value)) return false;
                            setting.FindByZip = isOn;
                            break;
                        case SettingTypeMaster.Messaging:
                            if (!Enum.IsDefined(typeof(MessaginSetting), request.Value)) return false;
                            setting.Messaging = value;
                            // Each flag is true only when Value equals its own MessaginSetting
                            // member, so these booleans mirror the numeric Messaging value that
                            // was just stored.
                            setting.AnyOneMessage = request.Value == (int)MessaginSetting.Anyone;
                            setting.FollowMessage = request.Value == (int)MessaginSetting.Following;
                            setting.NoOneMessage = request.Value == (int)MessaginSetting.NoOne;
                            break;
                        default:
                            return false;
                    }
                    // UpdatedDate is stamped only on the success path, because every rejected
                    // request has already returned.
                    setting.UpdatedDate = DateTime.UtcNow;
                    db.SaveChanges();
                    return true;
                }
                catch (System.Exception ex)
                {
                    ExtensionMethods.ErrorLog(ex.Message, "AccountSettingRepository.cs", "changeSetting", request);
                    throw ex;
                }
            }
        }
        #endregion

        #region Notification
        /// <summary>
        /// Marks as read the first notification that matches the unique key, the receiver and the
        /// push type. Returns false when none matches. If several rows match, only the first one is
        /// updated.
        /// </summary>
        public bool readNotification(RequestReadNotification request)
        {
            using (GalnoVoContext db = new GalnoVoContext())
            {
                try
                {
                    var notification = db.tblNotifications.Where(x => x.UniqueId == request.UniqueKey && x.UserId == request.ReceiverId
                                                                   && x.NotificationType == request.pushType).FirstOrDefault();
                    if (notification == null)
                    {
                        return false;
                    }
                    notification.isRead = true;
                    db.SaveChanges();
                    return true;
                }
                catch (System.Exception ex)
                {
                    ExtensionMethods.ErrorLog(ex.Message, "AccountSettingRepository.cs", "readNotification", request);
                    throw ex;
                }
            }
        }
        #endregion

        #region Session
        public ChangePasswordResponse Logout(RequestLgout request)
        {
            var resp = new ChangePasswordResponse();
            using (GalnoVoContext db = new GalnoVoContext())
            {
                try
                {
                    // A null IsDeleted counts as active. Every active token of the user is closed,
                    // so all of the user's sessions end, not only the one that made the request.
                    var sessions = db.tblSessionTokens.Where(x => x.UserId == request.UserId && x.IsDeleted != true).ToList();
                    if (sessions.Count > 0)
                    {
                        foreach (var session in sessions)
                        {
                            session.IsDeleted = true;
                        }
                        db.SaveChanges();
                        resp.IsSuccess = true;
                        resp.Message = "Logged out successfully.";
                    }
                    else
                    {
                        // With no active sessions there is nothing to save. Only the not-found
                        // message is set, and IsSuccess is not set here.
                        resp.Message = Utility.MSG_DataNotFound;
                    }
                    return resp;
                }
                catch (System.Exception ex)
                {
                    ExtensionMethods.ErrorLog(ex.Message, "AccountSettingRepository.cs", "Logout", request);
                    throw ex;
                }
            }
        }

        /// <summary>
        /// The user is valid only when the stored DeviceToken equals the token sent in the header.
        /// There is no try block, so a database failure reaches the caller without being logged.
        /// </summary>
        public ResponseHeaderModel IsValideUser(RequestHeaderModel request)
        {
            using (GalnoVoContext db = new GalnoVoContext())
            {
                bool isValid = db.tblUsers.Any(x => x.UserId == request.userId && x.DeviceToken == request.deviceToken);
                return new ResponseHeaderModel()
                {
                    StatusCode = (int)(isValid ? UserStatusCode.Registered : UserStatusCode.NotRegistered),
                    Message = isValid ? string.Empty : Utility.MSG_UN_AUTHORIZED
                };
            }
        }
        #endregion

        #region Invitation
        /// <summary>
        /// Saves a professional invitation for the email; the message is the mail text with the
        /// professional id to sign up or switch the account with.
        /// </summary>
        public ChangePasswordResponse ProfessionalInvitation(RequestInvitation model)
        {
            var resp = new ChangePasswordResponse();
            using (GalnoVoContext db = new GalnoVoContext())
            {
                try
                {
                    tblInvite invite = new tblInvite();
                    invite.EmailId = model.emailId;
                    invite.FullName = model.name;
                    // This generated code is the professional id that AccountSwitch later
                    // requires, together with the invited email.
                    invite.IdentificationNo = CommonFunction.RandomString();
                    invite.InvitedBy = model.UsreId;
                    invite.IsProfessional = true;
                    invite.IsAccepted = false;
                    invite.IsInvitedByAdmin = false;
                    invite.IsDeleted = false;
                    invite.CreatedDate = DateTime.UtcNow;
                    invite.UpdatedDate = DateTime.UtcNow;
                    db.tblInvites.Add(invite);
                    // The invite is committed before the message is built, so the returned text
                    // names a code that is already stored. No mail is sent here, and the caller
                    // receives the text in Message.
                    db.SaveChanges();

                    resp.IsSuccess = true;
                    resp.Message = "Hi " + model.name + ", you are invited to join GalnoVo as a professional. Sign up with "
                                   + model.emailId + " and your professional id " + invite.IdentificationNo + ".";
                    return resp;
                }
                catch (System.Exception ex)
                {
                    // Only the inviter id and the email are logged, not the whole model.
                    ExtensionMethods.ErrorLog(ex.Message, "AccountSettingRepository.cs", "ProfessionalInvitation", new { model.UsreId, model.emailId });
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Switches an individual account to a professional one with the professional id of an
        /// invitation to the user's email. ProfileState becomes SwitchedAccount (change pending)
        /// until the professional details are completed.
        /// </summary>
        public InvitationToIndividualResponse AccountSwitch(AccountSwitchRequest model)
        {
            var resp = new InvitationToIndividualResponse();
            using (GalnoVoContext db = new GalnoVoContext())
            {
                try
                {
                    var user = db.tblUsers.Where(x => x.UserId == model.UserId).FirstOrDefault();
                    if (user == null)
                    {
                        resp.Message = Utility.MSG_DataNotFound;
                        return resp;
                    }
                    // The invite must match the email stored on the user, not an email taken from
                    // the request, and deleted invites are skipped.
                    var invite = db.tblInvites.Where(x => x.EmailId == user.EmailId && x.IdentificationNo == model.InvitationCode
                                                        && x.IsDeleted != true).FirstOrDefault();
                    // An empty code is rejected even when the lookup above found a row.
                    if (string.IsNullOrEmpty(model.InvitationCode) || invite == null)
                    {
                        resp.Message = Utility.MSG_Identification_NotMatch;
                        return resp;
                    }
                    // The user and the invite change in one SaveChanges, so the switch and the
                    // acceptance are committed together.
                    user.IdentificationNo = model.InvitationCode;
                    user.UserType = (int)UserType.Professional;
                    // SwitchedAccount marks the account as professional with details still pending
                    // until the professional profile is completed.
                    user.ProfileState = (int)ProfileStateTypes.SwitchedAccount;
                    user.UpdatedDate = DateTime.UtcNow;
                    invite.IsAccepted = true;
                    invite.UpdatedDate = DateTime.UtcNow;
                    db.SaveChanges();

                    resp.IsSuccess = true;
                    resp.emailId = user.EmailId;
                    resp.Message = "Your GalnoVo account has been switched to a professional account. Sign in to the app to complete your professional profile.";
                    return resp;
                }
                catch (System.Exception ex)
                {
                    ExtensionMethods.ErrorLog(ex.Message, "AccountSettingRepository.cs", "AccountSwitch", model);
                    throw ex;
                }
            }
        }
        #endregion
    }
}
