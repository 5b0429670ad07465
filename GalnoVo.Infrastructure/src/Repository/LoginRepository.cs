/*
 * Checks sign-in credentials, signs users in by email and password or by social id, and runs the
 * password-reset flow against the user table. Each method opens its own GalnoVoContext and
 * disposes it before returning, so calls share no database state; the instance holds only a flag
 * read from configuration. Password logins rehash the supplied password with the stored salt
 * through PBKDF2 and compare it with the stored hash. When the device token changes, they push a
 * logout notice to the previously stored device, save the new device details and copy the profile
 * into a LoginResponse. The reset flow stores a token with InsertPasswordResetToken and checks it
 * with IsTokenVerify. ChangePassword then clears the token, and UpdateUserPassword replaces it.
 */
using GalnoVo.Common.Interface;
using GalnoVo.Common.Model;
using GalnoVo.Common.Utilities;
using GalnoVo.Infrastructure;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Entity;
using System.Linq;
namespace GalnoVo.Infrastructure.Repository
{
    /// <summary>
    /// Repository behind ILoginRepository. Results are reported either as short numeric strings or
    /// as LoginStausCode values on a LoginResponse, depending on the method.
    /// </summary>
    public class LoginRepository : ILoginRepository
    {
        /// <summary>
        /// Read once per repository instance from AppSettings. Convert.ToBoolean turns a missing
        /// key (null) into false and throws FormatException for text that is not "true" or "false".
        /// </summary>
        private bool EnabledTokenSecurity = Convert.ToBoolean(ConfigurationManager.AppSettings["EnabledTokenSecurity"]);

        /// <summary>
        /// Returns a status string: "1" when no usable row matches the email, "2" for a wrong
        /// password, "3" for a match, "4" when blocked and "5" when deleted. Blocked is tested
        /// before deleted, so a row flagged as both yields "4".
        /// </summary>
        public string IsCredentialsExistNew(LoginViewModel model)
        {
            using (var context = new GalnoVoContext())
            {
                // Each of these three Any calls is its own query. A row whose IsBlock or IsDeleted
                // is null satisfies none of the equality tests in SQL, so such a row ends in "1".
                var isBlockUser = context.tblUsers.Any(usr => usr.EmailId == model.EmailId && usr.IsBlock == true);
                var isDeleteUser = context.tblUsers.Any(usr => usr.EmailId == model.EmailId && usr.IsDeleted == true);
                var userData = context.tblUsers.Any(usr => usr.EmailId == model.EmailId && usr.IsBlock == false && usr.IsDeleted == false);



                if (isBlockUser)
                {
                    return "4";
                }
                else if (isDeleteUser)
                {
                    return "5";
                }
                else if (userData)
                {
                    // SingleOrDefault throws InvalidOperationException if more than one row shares
                    // this email, and no password check runs in that case.
                    tblUser user = context.tblUsers.Where(usr => usr.EmailId == model.EmailId).SingleOrDefault();
                    var pbkObj = new PBKDF2();

                    // The supplied password is hashed again with the salt stored for this user. A
                    // match then depends only on the resulting hash equalling the stored
                    // hashedPassword, so the same password with another salt would not match.
                    EncryptionResponse response = pbkObj.HashPasswordDecryption(model.Password, user.hashedSalt);
                    // Both a null response from the hasher and a different hash fall to "2".
                    if (user != null && response != null && response.hashedPassword == user.hashedPassword)
                    {
                        return "3";
                    }
                    else
                    {

                        return "2";

                    }
                }
                else
                {
                    return "1";

                }


            }
        }
        /// <summary>
        /// Returns the same status strings as IsCredentialsExistNew and checks flags in the same
        /// order. The password is checked against the Password column as stored, not through the
        /// salted hash.
        /// </summary>
        public string IsCredentialsExist(LoginViewModel model)
        {
            using (var context = new GalnoVoContext())
            {
                var isBlockUser = context.tblUsers.Any(usr => usr.EmailId == model.EmailId && usr.IsBlock == true);
                var isDeleteUser = context.tblUsers.Any(usr => usr.EmailId == model.EmailId && usr.IsDeleted == true);
                var userData = context.tblUsers.Any(usr => usr.EmailId == model.EmailId && usr.IsBlock == false && usr.IsDeleted == false);



                if (isBlockUser)
                {
                    return "4";
                }
                else if (isDeleteUser)
                {
                    return "5";
                }
                else if (userData)
                {
                    // The query already filters on the password, so a non-null user means the
                    // database matched it. The in-memory Equals then also demands an ordinal,
                    // case-sensitive match before "3" is returned.
                    tblUser user = context.tblUsers.Where(usr => usr.EmailId == model.EmailId && usr.Password == model.Password).SingleOrDefault();

                    if (user != null && user.Password.Equals(model.Password))
                    {
                        return "3";
                    }
                    else
                    {
                        return "2";

                    }
                }
                else
                {
                    return "1";

                }


            }
        }

        /// <summary>
        /// Returns "1" if a row exists and "0" otherwise. With lookupType 0 the argument is matched
        /// against EmailId; any other lookupType matches it against SocialId. Neither branch looks
        /// at block, active or deleted flags.
        /// </summary>
        public string isEmailExist(string email, int lookupType = 0)
        {
            using (var context = new GalnoVoContext())
            {
                if (lookupType == 0)
                {
                    if (context.tblUsers.Any(x => x.EmailId == email))
                    {
                        return "1";
                    }
                    else
                    {
                        return "0";
                    }
                }
                else
                {

                    // Only the social branch rejects null or empty input up front, so an empty
                    // value never counts as an existing social id.
                    if (string.IsNullOrEmpty(email))
                    {
                        return "0";
                    }
                    if (context.tblUsers.Any(x => x.SocialId == email))
                    {
                        return "1";
                    }
                    else
                    {
                        return "0";
                    }

                }

            }
        }

        /// <summary>
        /// Email login that wraps the device update and profile reads in a database transaction and
        /// returns no access token. An unknown email gives UserNotExist. A wrong password returns
        /// the response with no status code set by this method.
        /// </summary>
        public LoginResponse LoginNew(LoginViewModel userLogin)
        {
            using (var context = new GalnoVoContext())
            {
                try
                {
                    var objLoginResponse = new LoginResponse();
                    // FirstOrDefault picks one row when several share the email, so duplicates do
                    // not throw here, unlike the credential checks above.
                    var usrLogin = context.tblUsers.Where(x => x.EmailId == userLogin.EmailId).FirstOrDefault();
                    if (usrLogin != null)
                    {
                        var pbkObj = new PBKDF2();

                        EncryptionResponse response = pbkObj.HashPasswordDecryption(userLogin.Password, usrLogin.hashedSalt);
                        // Verification uses the stored salt in the same way as
                        // IsCredentialsExistNew. On a mismatch the whole region below is skipped.
                        if (response != null && response.hashedPassword == usrLogin.hashedPassword)
                        {
                            #region

                            // Disposing the transaction without Commit rolls it back, so changes
                            // on paths that do not reach Commit are not kept.
                            using (DbContextTransaction transaction = context.Database.BeginTransaction())
                            {
                                // The comparison is plain string equality, so a login from a
                                // different device, or a stored or supplied null against a value,
                                // sends a logout push to the token that was stored before this
                                // login.
                                if (userLogin.deviceToken != usrLogin.DeviceToken)
                                {
                                    PushNotificationModel notificationModel = new PushNotificationModel();
                                    notificationModel.deviceKey = usrLogin.DeviceToken;
                                    // DeviceType 1 maps to Android and 2 to iPhone. Any other
                                    // stored value leaves notificationModel.deviceType at its
                                    // default.
                                    if (usrLogin.DeviceType == 1)
                                    {
                                        notificationModel.deviceType = Enums.DeviceTypes.Android;
                                    }
                                    if (usrLogin.DeviceType == 2)
                                    {
                                        notificationModel.deviceType = Enums.DeviceTypes.IPhone;
                                    }

                                    LogoutNotification notification = new LogoutNotification();
                                    notification.alert = "You have recently Logged in from another device";
                                    notification.pushType = (int)Enums.NotificationTypes.PushLogout;
                                    notification.UserId = usrLogin.UserId;
                                    NotificationJsonResponse<LogoutNotification> notificationJsonResponse = new NotificationJsonResponse<LogoutNotification>();
                                    notificationJsonResponse.aps = notification;
                                    // The push payload is the notification wrapped in an object
                                    // under the "aps" property, serialized to JSON by Newtonsoft.
                                    notificationModel.message = Newtonsoft.Json.JsonConvert.SerializeObject(notificationJsonResponse);
                                    PushNotificationRepository obj = new PushNotificationRepository();
                                    obj.sendPushNotification(notificationModel);
                                }

                                // Querying the same key again in the same context returns the
                                // entity instance the context already tracks, so user and usrLogin
                                // refer to the same object.
                                var user = context.tblUsers.Where(usrLoc => usrLoc.UserId == usrLogin.UserId).SingleOrDefault();
                                // IsActive and IsBlock are read with .Value, which throws
                                // InvalidOperationException when either column is null.
                                if (user != null && user.IsActive.Value && !user.IsBlock.Value)
                                {
                                    // An empty incoming token keeps the stored one. Device type,
                                    // update time and login type are overwritten on every
                                    // successful login.
                                    if (!string.IsNullOrEmpty(userLogin.deviceToken))
                                    {
                                        user.DeviceToken = userLogin.deviceToken;
                                    }
                                    user.DeviceType = userLogin.deviceType;
                                    user.UpdatedDate = DateTime.UtcNow;
                                    user.LoginType = userLogin.loginType;
                                    context.SaveChanges();
                                    // A profile in the SwitchedAccount state is flagged so the
                                    // client knows a change is still pending.
                                    if (user.ProfileState == (int)ProfileStateTypes.SwitchedAccount)
                                    { objLoginResponse.IsChangePending = true; }
                                    // User details retrieved from database
                                    objLoginResponse.UserId = user.UserId;
                                    // Null columns are replaced by empty strings or zero so the
                                    // client always receives a value for each field.
                                    objLoginResponse.EmailId = user.EmailId ?? "";
                                    objLoginResponse.DeviceType = user.DeviceType ?? 0;
                                    objLoginResponse.DeviceToken = user.DeviceToken ?? "";
                                    objLoginResponse.IdentificationNo = user.IdentificationNo ?? "";
                                    objLoginResponse.FirstName = user.FirstName ?? "";
                                    objLoginResponse.LastName = user.LastName ?? "";
                                    objLoginResponse.City = user.City ?? "";
                                    objLoginResponse.State = user.State ?? "";
                                    objLoginResponse.Country = user.Country ?? "";
                                    objLoginResponse.ZipCode = user.ZipCode ?? "";
                                    objLoginResponse.UserType = user.UserType ?? 0;
                                    objLoginResponse.loginType = user.LoginType ?? 0;
                                    objLoginResponse.PhoneNumber = user.PhoneNumber ?? "";
                                    objLoginResponse.ProfileImage = user.ProfileImage ?? "";
                                    objLoginResponse.SocialId = user.SocialId ?? "";
                                    objLoginResponse.SocialEmailId = user.SocialEmailId ?? "";
                                    objLoginResponse.HelthRate = user.HelthRate ?? 0;
                                    objLoginResponse.Speciality = user.Speciality ?? "";
                                    objLoginResponse.OtherSpeciality = user.OtherSpeciality ?? "";
                                    objLoginResponse.OtherInterests = user.OtherInterests ?? "";
                                    objLoginResponse.Philosophy = user.Philosophy ?? "";
                                    objLoginResponse.Bio = user.Bio ?? "";
                                    objLoginResponse.Education = user.Education ?? "";
                                    objLoginResponse.Website = user.Website ?? "";
                                    objLoginResponse.UserName = user.UserName ?? "";
                                    // Convert.ToInt32 turns a null RegistrationStep into 0.
                                    objLoginResponse.RegistrationStep = Convert.ToInt32(user.RegistrationStep);
                                    // added category and department listing on 9-8-2018
                                    objLoginResponse.UserCategory = context.tblUserCategories.Where(x => x.UserId == user.UserId).Select(x => x.CategoryId).ToList();
                                    // Each list holds only the ids from the link tables for this
                                    // user, and is empty when the user has no rows.
                                    objLoginResponse.UserDepartment = context.tblUserDepartments.Where(x => x.UserId == user.UserId).Select(x => x.DepartmentId).ToList();
                                    objLoginResponse.UserIntrest = context.tblUserInterests.Where(x => x.UserId == user.UserId).Select(x => x.InterestId).ToList();
                                    objLoginResponse.StatusCode = (int)LoginStausCode.ValidUser;
                                    usrLogin.DeviceToken = userLogin.deviceToken;
                                    // Commit is reached only on the active, not-blocked path,
                                    // after SaveChanges and the id reads.
                                    transaction.Commit();
                                }
                                else if (user.IsBlock.Value)
                                {
                                    // An active user who is not blocked never reaches here. A user
                                    // who is inactive and not blocked leaves this block with no
                                    // status set.
                                    objLoginResponse.StatusCode = (int)LoginStausCode.Blocked;
                                }
                            }
                            #endregion


                        }

                        return objLoginResponse;

                    }
                    else
                    {
                        // Only a missing email produces UserNotExist in this method.
                        objLoginResponse.StatusCode = (int)LoginStausCode.UserNotExist;
                        return objLoginResponse;
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }
        /// <summary>
        /// Email login without a transaction. Besides updating device details and copying the
        /// profile, it clears invisibility, counts follows and issues an access token through
        /// TokenRepository.
        /// </summary>
        public LoginResponse Login(LoginViewModel userLogin)
        {
            using (var context = new GalnoVoContext())
            {
                try
                {
                    var objLoginResponse = new LoginResponse();
                    var usrLogin = (from usr in context.tblUsers where usr.EmailId == userLogin.EmailId select usr).FirstOrDefault();
                    // Hashing is skipped when no row matched, so an unknown email never reaches
                    // PBKDF2.
                    EncryptionResponse hash = usrLogin == null ? null : new PBKDF2().HashPasswordDecryption(userLogin.Password, usrLogin.hashedSalt);
                    // An unknown email and a wrong password both end in UserNotExist, so the
                    // caller cannot tell them apart.
                    if (usrLogin != null && hash != null && hash.hashedPassword == usrLogin.hashedPassword)
                    {
                        #region
                        // Same old-device logout push as in LoginNew, including the 1/2 device
                        // type mapping and the UserId in the payload.
                        if (userLogin.deviceToken != usrLogin.DeviceToken)
                        {

                            PushNotificationRepository pushNotificationRepository = new PushNotificationRepository();
                            PushNotificationModel notificationModel = new PushNotificationModel();
                            notificationModel.deviceKey = usrLogin.DeviceToken;
                            if (usrLogin.DeviceType == 1)
                            {
                                notificationModel.deviceType = Enums.DeviceTypes.Android;
                            }
                            if (usrLogin.DeviceType == 2)
                            {
                                notificationModel.deviceType = Enums.DeviceTypes.IPhone;
                            }

                            LogoutNotification notification = new LogoutNotification();
                            notification.alert = "You have recently Logged in from another device";
                            notification.pushType = (int)Enums.NotificationTypes.PushLogout;
                            notification.UserId = usrLogin.UserId;
                            NotificationJsonResponse<LogoutNotification> notificationJsonResponse = new NotificationJsonResponse<LogoutNotification>();
                            notificationJsonResponse.aps = notification;
                            notificationModel.message = Newtonsoft.Json.JsonConvert.SerializeObject(notificationJsonResponse);
                            pushNotificationRepository.sendPushNotification(notificationModel);
                        }
                        // .Value throws when IsActive or IsBlock is null; otherwise only active,
                        // unblocked users are updated.
                        if (usrLogin.IsActive.Value && !usrLogin.IsBlock.Value)
                        {
                            if (!string.IsNullOrEmpty(userLogin.deviceToken))
                            {
                                usrLogin.DeviceToken = userLogin.deviceToken;

                            }
                            usrLogin.DeviceType = userLogin.deviceType;
                            usrLogin.UpdatedDate = DateTime.UtcNow;
                            usrLogin.LoginType = userLogin.loginType;
                            // A successful login always makes the user visible again.
                            usrLogin.IsInvisible = false;
                            // This save commits the device details before the token is requested,
                            // so they are kept even when token generation fails.
                            context.SaveChanges();
                            if (usrLogin.ProfileState == (int)ProfileStateTypes.SwitchedAccount)
                            { objLoginResponse.IsChangePending = true; }
                            // User details retrieved from database
                            objLoginResponse.UserId = usrLogin.UserId;
                            objLoginResponse.EmailId = usrLogin.EmailId ?? "";
                            objLoginResponse.DeviceType = usrLogin.DeviceType ?? 0;
                            objLoginResponse.DeviceToken = usrLogin.DeviceToken ?? "";
                            objLoginResponse.IdentificationNo = usrLogin.IdentificationNo ?? "";
                            objLoginResponse.FirstName = usrLogin.FirstName ?? "";
                            objLoginResponse.LastName = usrLogin.LastName ?? "";
                            objLoginResponse.City = usrLogin.City ?? "";
                            objLoginResponse.State = usrLogin.State ?? "";
                            objLoginResponse.Country = usrLogin.Country ?? "";
                            objLoginResponse.ZipCode = usrLogin.ZipCode ?? "";
                            objLoginResponse.UserType = usrLogin.UserType ?? 0;
                            objLoginResponse.loginType = usrLogin.LoginType ?? 0;
                            objLoginResponse.PhoneNumber = usrLogin.PhoneNumber ?? "";
                            objLoginResponse.ProfileImage = usrLogin.ProfileImage ?? "";
                            objLoginResponse.SocialId = usrLogin.SocialId ?? "";
                            objLoginResponse.SocialEmailId = usrLogin.SocialEmailId ?? "";
                            objLoginResponse.HelthRate = usrLogin.HelthRate ?? 0;
                            objLoginResponse.Speciality = usrLogin.Speciality ?? "";
                            objLoginResponse.OtherSpeciality = usrLogin.OtherSpeciality ?? "";
                            objLoginResponse.OtherInterests = usrLogin.OtherInterests ?? "";
                            objLoginResponse.Philosophy = usrLogin.Philosophy ?? "";
                            objLoginResponse.Bio = usrLogin.Bio ?? "";
                            objLoginResponse.Education = usrLogin.Education ?? "";
                            objLoginResponse.Website = usrLogin.Website ?? "";
                            objLoginResponse.UserName = usrLogin.UserName ?? "";
                            objLoginResponse.RegistrationStep = Convert.ToInt32(usrLogin.RegistrationStep);
                            // added category and department listing on 9-8-2018
                            objLoginResponse.UserCategory = context.tblUserCategories.Where(x => x.UserId == usrLogin.UserId).Select(x => x.CategoryId).ToList();
                            objLoginResponse.UserDepartment = context.tblUserDepartments.Where(x => x.UserId == usrLogin.UserId).Select(x => x.DepartmentId).ToList();
                            objLoginResponse.UserIntrest = context.tblUserInterests.Where(x => x.UserId == usrLogin.UserId).Select(x => x.InterestId).ToList();
                            objLoginResponse.StatusCode = (int)LoginStausCode.ValidUser;
                            // Counts the rows in which this user is the follower, i.e. how many
                            // accounts the user follows.
                            objLoginResponse.followCount = context.tblFollows.Count(x => x.FollowByUserId == objLoginResponse.UserId);
                            //Token generation functionality added (9-8-2018)
                            var tokenModel = new TokenRequest
                            {
                                DeviceToken = userLogin.deviceToken,
                                DeviceType = userLogin.deviceType,
                                UserId = usrLogin.UserId
                            };
                            // token generated and assigned in login response
                            var tokenObj = new TokenRepository();
                            // A non-empty TokenValue confirms ValidUser. A null response or empty
                            // value downgrades the status to TokenNotGenerated, but the profile
                            // fields stay filled and the earlier save stands.
                            var tokenResponse = tokenObj.GenerateToken(tokenModel);
                            if (tokenResponse != null && !string.IsNullOrEmpty(tokenResponse.TokenValue))
                            {
                                objLoginResponse.TokenValue = tokenResponse.TokenValue;
                                objLoginResponse.StatusCode = (int)LoginStausCode.ValidUser;
                            }
                            else
                            {
                                objLoginResponse.StatusCode = (int)LoginStausCode.TokenNotGenerated;
                            }
                            // update device token
                            if (!string.IsNullOrEmpty(userLogin.deviceToken))
                                usrLogin.DeviceToken = userLogin.deviceToken;
                            // Second save, after token generation, for the tracked user row whose
                            // device token was assigned again just above.
                            context.SaveChanges();
                        }
                        else if (usrLogin.IsBlock.Value)
                        {
                            // As in LoginNew, an inactive but unblocked user gets a response with
                            // no status set by this method.
                            objLoginResponse.StatusCode = (int)LoginStausCode.Blocked;
                        }
                        #endregion
                        // Verified logins return here whatever their final status.
                        return objLoginResponse;

                    }
                    else
                    {
                        objLoginResponse.StatusCode = (int)LoginStausCode.UserNotExist;
                        return objLoginResponse;
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }


        /// <summary>
        /// Social login keyed only on SocialId, with no password check. An unknown id gives
        /// UserNotExist, and any user who fails the active, unblocked and not-deleted test gets
        /// Blocked.
        /// </summary>
        public LoginResponse FacebookLogin(SocLoginViewModel userLogin)
        {
            using (var context = new GalnoVoContext())
            {
                try
                {
                    var objLoginResponse = new LoginResponse();

                    // SingleOrDefault throws InvalidOperationException if two rows share the
                    // social id.
                    var usrLogin = (from usr in context.tblUsers where usr.SocialId == userLogin.SocialId select usr).SingleOrDefault();
                    if (usrLogin != null)
                    {
                        // The old-device push is sent before the account state is checked, so a
                        // blocked or deleted user's previous device still receives it.
                        if (userLogin.deviceToken != usrLogin.DeviceToken)
                        {

                            PushNotificationRepository pushNotificationRepository = new PushNotificationRepository();
                            PushNotificationModel notificationModel = new PushNotificationModel();
                            notificationModel.deviceKey = usrLogin.DeviceToken;
                            if (usrLogin.DeviceType == 1)
                            {
                                notificationModel.deviceType = Enums.DeviceTypes.Android;
                            }
                            if (usrLogin.DeviceType == 2)
                            {
                                notificationModel.deviceType = Enums.DeviceTypes.IPhone;
                            }

                            // This payload uses NotificationDefaultKeys and carries no UserId,
                            // unlike the LogoutNotification sent by the email logins.
                            NotificationDefaultKeys notification = new NotificationDefaultKeys();
                            notification.alert = "You have recently Logged in from another device";
                            notification.pushType = (int)Enums.NotificationTypes.PushLogout;
                            NotificationJsonResponse<NotificationDefaultKeys> notificationJsonResponse = new NotificationJsonResponse<NotificationDefaultKeys>();
                            notificationJsonResponse.aps = notification;
                            notificationModel.message = Newtonsoft.Json.JsonConvert.SerializeObject(notificationJsonResponse);
                            pushNotificationRepository.sendPushNotification(notificationModel);

                        }

                        // Same tracked entity as usrLogin, for the same reason as in LoginNew.
                        var user = (from usrLoc in context.tblUsers where usrLoc.UserId == usrLogin.UserId select usrLoc).SingleOrDefault();
                        // The nullable flags are compared with == rather than .Value, so null
                        // flags fail the test and lead to Blocked instead of throwing.
                        if (user != null && usrLogin.IsBlock == false && usrLogin.IsActive == true && usrLogin.IsDeleted == false)
                        {
                            if (!string.IsNullOrEmpty(userLogin.deviceToken))
                            {
                                user.DeviceToken = userLogin.deviceToken;
                            }
                            user.IsInvisible = false;
                            // Invisibility is cleared and DateOfInvisible is set to the login
                            // time.
                            user.DateOfInvisible = DateTime.UtcNow;
                            user.DeviceType = userLogin.deviceType;
                            user.UpdatedDate = DateTime.UtcNow;
                            user.LoginType = userLogin.loginType;

                            // Saved before the follow count and token request, so the device
                            // update stays even if token generation fails.
                            context.SaveChanges();
                            if (user.ProfileState == (int)ProfileStateTypes.SwitchedAccount)
                            { objLoginResponse.IsChangePending = true; }
                            // User details retrieved from database
                            objLoginResponse.UserId = user.UserId;
                            objLoginResponse.EmailId = user.EmailId ?? "";
                            objLoginResponse.DeviceType = user.DeviceType ?? 0;
                            objLoginResponse.DeviceToken = user.DeviceToken ?? "";
                            objLoginResponse.IdentificationNo = user.IdentificationNo ?? "";
                            objLoginResponse.FirstName = user.FirstName ?? "";
                            objLoginResponse.LastName = user.LastName ?? "";
                            objLoginResponse.City = user.City ?? "";
                            objLoginResponse.State = user.State ?? "";
                            objLoginResponse.Country = user.Country ?? "";
                            objLoginResponse.ZipCode = user.ZipCode ?? "";
                            objLoginResponse.UserType = user.UserType ?? 0;
                            objLoginResponse.loginType = user.LoginType ?? 0;
                            objLoginResponse.PhoneNumber = user.PhoneNumber ?? "";
                            objLoginResponse.ProfileImage = user.ProfileImage ?? "";
                            objLoginResponse.SocialId = user.SocialId ?? "";
                            objLoginResponse.SocialEmailId = user.SocialEmailId ?? "";
                            objLoginResponse.HelthRate = user.HelthRate ?? 0;
                            objLoginResponse.Speciality = user.Speciality ?? "";
                            objLoginResponse.OtherSpeciality = user.OtherSpeciality ?? "";
                            objLoginResponse.OtherInterests = user.OtherInterests ?? "";
                            objLoginResponse.Philosophy = user.Philosophy ?? "";
                            objLoginResponse.Bio = user.Bio ?? "";
                            objLoginResponse.Education = user.Education ?? "";
                            objLoginResponse.Website = user.Website ?? "";
                            objLoginResponse.UserName = user.UserName ?? "";
                            objLoginResponse.RegistrationStep = Convert.ToInt32(user.RegistrationStep);
                            // Same follow count as in Login, taken after the save.
                            objLoginResponse.followCount = context.tblFollows.Count(x => x.FollowByUserId == user.UserId);
                            //Token generation
                            var tokenModel = new TokenRequest
                            {
                                DeviceToken = userLogin.deviceToken,
                                DeviceType = userLogin.deviceType,
                                UserId = user.UserId
                            };
                            // token generated and assigned in login response
                            var tokenObj = new TokenRepository();
                            // Same token handling as in Login: an empty or null result sets
                            // TokenNotGenerated. No save follows in this method.
                            var tokenResponse = tokenObj.GenerateToken(tokenModel);
                            if (tokenResponse != null && !string.IsNullOrEmpty(tokenResponse.TokenValue))
                            {
                                objLoginResponse.TokenValue = tokenResponse.TokenValue;
                                objLoginResponse.StatusCode = (int)LoginStausCode.ValidUser;
                            }
                            else
                            {
                                objLoginResponse.StatusCode = (int)LoginStausCode.TokenNotGenerated;
                            }
                        }
                        else
                        {
                            // Inactive, deleted and blocked accounts all report Blocked here.
                            objLoginResponse.StatusCode = (int)LoginStausCode.Blocked;
                        }
                        // Returned for every user found by social id, whatever the status.
                        return objLoginResponse;

                    }
                    else
                    {
                        objLoginResponse.StatusCode = (int)LoginStausCode.UserNotExist;
                        return objLoginResponse;
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }
        /// <summary>
        /// Looks up the name and social id for a reset request. Returns null when no active,
        /// non-deleted user has the email.
        /// </summary>
        public ForgotPasswordModelResponse ForgotPassword(ForgotPasswordViewModel passwordModel)
        {
            using (GalnoVoContext context = new GalnoVoContext())
            {
                try
                {

                    // The projection runs in the query, so only the three listed columns are read.
                    // More than one matching row throws InvalidOperationException.
                    return context.tblUsers.Where(usr => usr.EmailId == passwordModel.emailId && usr.IsActive == true && usr.IsDeleted == false).Select(usr => new ForgotPasswordModelResponse { emailId = usr.EmailId, name = usr.UserName, SocialId = usr.SocialId }).SingleOrDefault();

                }

                catch (Exception ex)
                {
                    throw ex;
                }
            }

        }

        /// <summary>
        /// Stores the reset token on the active, non-deleted user with this email, replacing any
        /// earlier token. Returns false when no such user exists.
        /// </summary>
        public bool InsertPasswordResetToken(string resetToken, string email)
        {
            using (GalnoVoContext context = new GalnoVoContext())
            {
                try
                {
                    // The same active and not-deleted filter as ForgotPassword, so a token can
                    // only be stored for a user that method would find.
                    tblUser tbl = context.tblUsers.Where(tkn => tkn.EmailId == email && tkn.IsActive == true && tkn.IsDeleted == false).SingleOrDefault();
                    if (tbl != null)
                    {
                        tbl.ResetToken = resetToken;
                        context.SaveChanges();
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// True only when email and token match the same active, non-deleted row. Database errors
        /// are rethrown.
        /// </summary>
        public bool IsTokenVerify(string emailId, string token)
        {
            using (GalnoVoContext context = new GalnoVoContext())
            {
                try
                {

                    // Any runs as an EXISTS-style query, so no user row is loaded.
                    if (context.tblUsers.Any(x => x.EmailId == emailId && x.ResetToken == token && x.IsActive == true && x.IsDeleted == false))
                    { return true; }
                    else { return false; }

                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }
        /// <summary>
        /// Token-only check. Unlike the overload above, errors are logged and reported as false, so
        /// the caller cannot tell a failure from a bad token.
        /// </summary>
        public bool IsTokenVerify(string token)
        {
            try
            {
                using (GalnoVoContext context = new GalnoVoContext())
                {
                    // With duplicate tokens the first match is enough, so this never throws on
                    // duplicates.
                    return context.tblUsers.Where(x => x.ResetToken == token && x.IsActive == true && x.IsDeleted == false).FirstOrDefault() != null;
                }
            }
            catch (Exception ex)
            {
                ExtensionMethods.ErrorLog(ex.Message, "LoginRepository.cs", "IsTokenVerify");
                return false;
            }
        }
        /// <summary>
        /// Sets a new password for the active, non-deleted user with the given email and always
        /// rotates ResetToken. Returns false only when no such user exists.
        /// </summary>
        public bool UpdateUserPassword(ForgotViewModel model)
        {
            using (GalnoVoContext context = new GalnoVoContext())
            {
                try
                {
                    var user = context.tblUsers.Where(usr => usr.EmailId == model.Email && usr.IsActive == true && usr.IsDeleted == false).SingleOrDefault();
                    if (user != null)
                    {
                        // HashPassword creates a fresh salt. The new salt and hash are written
                        // together, because the login checks rehash with the stored salt.
                        var encryption = new PBKDF2().HashPassword(model.Password);
                        // When hashing returns null the stored password stays as it was, yet the
                        // token is still rotated and true is returned.
                        if (encryption != null)
                        {
                            user.hashedSalt = encryption.slatBytes;
                            user.hashedPassword = encryption.hashedPassword;
                        }
                        // Format "B" gives a braced GUID, e.g. {0f8f...-...}. Overwriting the
                        // token this way stops any token sent earlier from passing IsTokenVerify.
                        var validationToken = Guid.NewGuid().ToString("B");
                        user.ResetToken = validationToken;
                        context.SaveChanges();
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

        }
        /// <summary>
        /// The username argument is matched against EmailId. Returns null when no active,
        /// non-deleted user matches.
        /// </summary>
        public UserNameandEmail GetUserEmailandName(string username)
        {
            // This instance is always replaced by the query result below, which may be null.
            UserNameandEmail response = new UserNameandEmail();
            using (GalnoVoContext context = new GalnoVoContext())
            {
                // With several matches FirstOrDefault picks one, so duplicates do not throw here.
                response = context.tblUsers.Where(x => x.EmailId == username && x.IsActive == true && x.IsDeleted == false).Select(x => new UserNameandEmail { name = x.UserName, emailId = x.EmailId }).FirstOrDefault();
            }
            return response;
        }
        /// <summary>
        /// Resets the password of the user holding the given reset token. Returns true once the new
        /// hash has been applied, and false for an empty or unknown token, a null hash result or a
        /// caught error.
        /// </summary>
        public bool ChangePassword(ResetPasswordViewModel model)
        {
            bool isChanged = false;
            try
            {
                using (var context = new GalnoVoContext())
                {
                    // An empty token returns before any query. Without this, it would match users
                    // whose ResetToken was set to an empty string by an earlier reset.
                    var tbl = string.IsNullOrEmpty(model.token) ? null : context.tblUsers.Where(x => x.ResetToken == model.token).FirstOrDefault();
                    if (tbl != null)
                    {
                        var response = new PBKDF2().HashPassword(model.password);
                        if (response != null)
                        {
                            // Hash and salt are replaced together for the same reason as in
                            // UpdateUserPassword.
                            tbl.hashedPassword = response.hashedPassword;
                            tbl.hashedSalt = response.slatBytes;
                            // Clearing the token makes it single-use, and the empty-token guard
                            // above stops the cleared value from matching again.
                            tbl.ResetToken = string.Empty;
                            isChanged = true;
                            context.SaveChanges();
                        }
                    }
                }
            

            }
           
            catch (Exception ex)
            {
                // Errors are logged and swallowed instead of rethrown, so callers see only the
                // returned flag.
                ExtensionMethods.ErrorLog(ex.Message, "ChangePassowrd", "LoginRepository.cs");
            }
            // Holds whatever isChanged reached before the method finished or an error was caught.
            return isChanged;
        }

    }
}
