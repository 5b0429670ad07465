/*
 * Carries a user through a staged sign-up and serves discovery listings. Methods that touch the
 * database open their own GalnoVoContext, except GenerateToken, which works on the context it is
 * given. FirstStepSignUp or SignUpFromWeb creates or updates the user row and adds a settings row.
 * Later steps (SignUpAccountSetup or its Updated variant, SignUpCompleteProfileSetup,
 * SignUpFinalStepSetup) load that user by UserId, fill in more fields and return RegistrationStep
 * as SignUpStep. FirstStepSignUp, SignUpFromWeb and these four steps wrap their writes in one
 * transaction, so an exception rolls back earlier saves and yields IsSuccess false. The discovery
 * methods call stored procedures and turn XML columns into lists through the private helpers at
 * the end.
 */
using System;
using GalnoVo.Common.Model;
using GalnoVo.Common.Utilities;
using System.Linq;
using GalnoVo.Common.Interface;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Xml.Linq;
using Newtonsoft.Json;
using System.Configuration;
using System.IO;
using System.Web;

namespace GalnoVo.Infrastructure.Repository
{
    /// <summary>
    /// Sign up repository.
    /// </summary>
    public class SignUpRepository : ISignUpRepository
    {
        /// <summary>
        /// Issues a new session token for one user on the caller's context. Every live token row of
        /// that user is first marked deleted and given the new expiry. Then one row is added
        /// holding the hashed random GUID, a fresh key pair and the device data. Both SaveChanges
        /// calls go through the passed context, so when FirstStepSignUp hands in its
        /// transaction-bound context, these writes commit or roll back with the sign-up. Returns
        /// null when UserId is not positive, when DeviceToken is blank, or when any step throws.
        /// </summary>
        public TokenResponse GenerateToken(TokenRequest request, GalnoVoContext DbContext)
        {
            try
            {
                // Both guards must hold. For example, a user created with DeviceType 0 gets an
                // empty DeviceToken, so this test fails and the method returns null without
                // touching any token rows.
                if (request.UserId > 0 && !string.IsNullOrWhiteSpace(request.DeviceToken))
                {
                    #region validate
                    // The token value is the HashedPassword field of SHA256ALGO.HashPassword
                    // applied to a new GUID string, so it differs per call; that same value is
                    // stored on the row and returned to the caller.
                    var tokenString = SHA256ALGO.HashPassword(Guid.NewGuid().ToString());
                    DateTime issueDate = DateTime.UtcNow;
                    // The expiry comes from TokenRepository and is also written onto the old
                    // tokens retired below, so the retired rows and the new row share one
                    // ExpiryTime.
                    DateTime expireDate = new TokenRepository().GetTokenExpiryTime();
                    Aes256KeyPairResponse KeyPair = AES256.UserKeyPair();
                    var Duplicate = DbContext.tblSessionTokens
                          .Where(x => x.UserId == request.UserId && x.IsDeleted != true)
                          .ToList();

                    // Old tokens are retired and saved before the new row is added, so after both
                    // saves succeed the new row is the only one for this user that this method
                    // leaves with IsDeleted false.
                    if (Duplicate != null && Duplicate.Count > 0)
                    {
                        foreach (var tokenitem in Duplicate)
                        {
                            tokenitem.IsDeleted = true;
                            tokenitem.ExpiryTime = expireDate;
                        }
                        DbContext.SaveChanges();
                    }

                    // KeysByTempToken supplies the TempTokenId stored on the new row; a null
                    // result would throw on the property access, and the catch then makes the
                    // method return null.
                    var tempToken = new TokenRepository().KeysByTempToken();

                    tblSessionToken obj = new tblSessionToken
                    {
                        UserId = request.UserId,
                        TokenValue = tokenString.HashedPassword,
                        IssuedTime = issueDate,
                        ExpiryTime = expireDate,
                        PublicKey = KeyPair.PublicKey,
                        PrivateKey = KeyPair.PrivateKey,
                        IsDeleted = false,
                        DeviceToken = request.DeviceToken,
                        DeviceType = request.DeviceType,
                        TempTokenId = tempToken.TempTokenId
                    };

                    DbContext.tblSessionTokens.Add(obj);

                    DbContext.SaveChanges();

                    // The response repeats the values just saved: both keys of the pair, the token
                    // value and the issue and expiry times used for the row.
                    return new TokenResponse
                    {
                        UserId = request.UserId,
                        IssuedOn = issueDate,
                        ExpiresOn = expireDate,
                        PublicKey = KeyPair.PublicKey,
                        PrivateKey = KeyPair.PrivateKey,
                        TokenValue = tokenString.HashedPassword
                    };

                    #endregion
                }
            }
            catch (Exception)
            {
            }
            // Reached when the guard fails or after any exception, so callers must check for null
            // before reading TokenValue.
            return null;
        }


        /// <summary>
        /// Handles the first sign-up step in one of three ways. A positive UserId that exists
        /// updates that user. A positive UserId with no row creates a new user. No UserId creates a
        /// new user unless the email or social id is already taken. Each creation also adds a
        /// tblSetting row and issues a session token through GenerateToken on the same context.
        /// Everything runs in one transaction committed at the end; any exception rolls it back and
        /// returns IsSuccess false with the requested step.
        /// </summary>
        public SignUpFirstStepResult FirstStepSignUp(SignUpModel model)
        {
            var SignUpFirstStepResult = new SignUpFirstStepResult();
            // One UtcNow value stamps CreatedDate and UpdatedDate of both the new user and its
            // settings, so those four timestamps match exactly.
            var dateTimeNow = DateTime.UtcNow;
            using (var db = new GalnoVoContext())
            {
                using (var transaction = db.Database.BeginTransaction())
                {
                    try
                    {
                        // A positive UserId means the caller already holds an account row for this
                        // sign-up and only wants it updated.
                        if (model.UserId > 0)
                        {
                            var userDetail = db.tblUsers.Where(x => x.UserId == model.UserId).Select(x => x).FirstOrDefault();
                            if (userDetail != null)
                            {
                                // The email may stay with this user but must not belong to any
                                // other user. For example, user 7 submitting the email already
                                // stored on user 9 gets IsEmailExist true and UserId 0, and
                                // nothing is saved.
                                var isExist = db.tblUsers
                                               .Where(x => x.EmailId == model.EmailId && x.UserId != model.UserId)
                                               .Select(x => x.EmailId).FirstOrDefault();

                                if (isExist != null)
                                {
                                    SignUpFirstStepResult.IsSuccess = false;
                                    // Rejections echo the requested step rather than a stored one;
                                    // Convert.ToInt32 turns a null step into 0.
                                    SignUpFirstStepResult.SignUpStep = Convert.ToInt32(model.RegistrationStep);
                                    SignUpFirstStepResult.IsEmailExist = true;
                                    SignUpFirstStepResult.UserId = 0;
                                }
                                else
                                {
                                    userDetail.EmailId = (model.EmailId);
                                    // The password is stored as the salt and hash from PBKDF2;
                                    // when HashPassword returns null, the stored hash fields keep
                                    // their previous values.
                                    var objPassword = new PBKDF2().HashPassword(model.Password);
                                    if (objPassword != null)
                                    {
                                        userDetail.hashedSalt = objPassword.slatBytes;
                                        userDetail.hashedPassword = objPassword.hashedPassword;
                                    }
                                    userDetail.RegistrationStep = model.RegistrationStep;
                                    // Device data changes only for DeviceType 1 or 2. Any other
                                    // value leaves the stored type and token as they were, and an
                                    // empty DeviceToken keeps the old token.
                                    if (model.DeviceType == 2 || model.DeviceType == 1)
                                    {
                                        userDetail.DeviceType = model.DeviceType;
                                        if (!string.IsNullOrEmpty(model.DeviceToken))
                                        {
                                            userDetail.DeviceToken = (model.DeviceToken);
                                        }
                                    }

                                    // Unlike ProfileImage below, SocialId is always written: an
                                    // empty input clears the stored value to an empty string.
                                    if (!string.IsNullOrEmpty(model.SocialId))
                                    {
                                        userDetail.SocialId = model.SocialId;
                                    }
                                    else
                                    {
                                        userDetail.SocialId = string.Empty;
                                    }

                                    if (!string.IsNullOrEmpty(model.ProfileImage))
                                    {
                                        userDetail.ProfileImage = model.ProfileImage;
                                    }

                                    // Updating through this step always sets the account to
                                    // UserType.Individual, whatever type it held before.
                                    userDetail.UserType = (int)UserType.Individual;


                                    db.SaveChanges();

                                    SignUpFirstStepResult.IsSuccess = true;
                                    // On success the step is read back from the row just saved, so
                                    // it equals the requested step.
                                    SignUpFirstStepResult.SignUpStep = Convert.ToInt32(userDetail.RegistrationStep);
                                    SignUpFirstStepResult.IsEmailExist = false;
                                    SignUpFirstStepResult.UserId = model.UserId;
                                    // followCount counts tblFollows rows where this user is the
                                    // follower, read after SaveChanges inside the still-open
                                    // transaction.
                                    SignUpFirstStepResult.loginType = model.LoginType ?? default(int);
                                    SignUpFirstStepResult.followCount = db.tblFollows.Count(x => x.FollowByUserId == model.UserId);
                                }
                            }
                            else
                            {
                                // With a positive UserId that matched no row, the email is checked
                                // against every user. If it is unused, a new account is created,
                                // and the result carries the new row's id, not the requested
                                // UserId.
                                var isExist = db.tblUsers
                                                .Where(x => x.EmailId == model.EmailId)
                                                .Select(x => x.EmailId).FirstOrDefault();
                                if (isExist != null)
                                {
                                    SignUpFirstStepResult.IsSuccess = false;
                                    SignUpFirstStepResult.SignUpStep = Convert.ToInt32(model.RegistrationStep);
                                    SignUpFirstStepResult.IsEmailExist = true;
                                    SignUpFirstStepResult.UserId = 0;
                                }
                                else
                                {
                                    tblUser objuser = new tblUser();
                                    objuser.EmailId = (model.EmailId);
                                    var objPassword = new PBKDF2().HashPassword(model.Password);
                                    if (objPassword != null)
                                    {
                                        objuser.hashedSalt = objPassword.slatBytes;
                                        objuser.hashedPassword = objPassword.hashedPassword;
                                    }
                                    objuser.RegistrationStep = model.RegistrationStep;
                                    // DeviceType 1 or 2 is kept along with its token if one is
                                    // present; otherwise both are reset to 0 and empty. In the
                                    // reset case, and for a valid type with no token, the later
                                    // GenerateToken call receives no device token and returns
                                    // null, so TokenValue stays unset.
                                    if (model.DeviceType == 2 || model.DeviceType == 1)
                                    {
                                        objuser.DeviceType = model.DeviceType;
                                        if (!string.IsNullOrEmpty(model.DeviceToken))
                                        {
                                            objuser.DeviceToken = model.DeviceToken;
                                        }
                                    }
                                    else
                                    {
                                        objuser.DeviceType = 0;
                                        objuser.DeviceToken = string.Empty;
                                    }

                                    if (!string.IsNullOrEmpty(model.SocialId))
                                    {
                                        objuser.SocialId = model.SocialId;
                                    }
                                    else
                                    {
                                        objuser.SocialId = string.Empty;
                                    }

                                    // The social email falls back to the sign-up email when none
                                    // is given.
                                    if (!string.IsNullOrEmpty(model.SocialEmailId))
                                    {
                                        objuser.SocialEmailId = model.SocialEmailId;
                                    }
                                    else
                                    {
                                        objuser.SocialEmailId = model.EmailId;
                                    }
                                    objuser.IsActive = true;
                                    objuser.IsDeleted = false;
                                    objuser.IsBlock = false;
                                    objuser.UserType = (int)UserType.Individual;
                                    objuser.ProfileState = (int)ProfileStateTypes.Individual;
                                    objuser.IsInvisible = false;
                                    objuser.DateOfInvisible = DateTime.UtcNow;
                                    objuser.BadgeCount = 0;
                                    objuser.CreatedDate = dateTimeNow;
                                    objuser.UpdatedDate = dateTimeNow;
                                    objuser.ThumbImage = "";
                                    objuser.LoginType = model.LoginType ?? default(int);
                                    // The chained assignment sets every listed text column,
                                    // ThumbImage included again, to an empty string in one
                                    // statement.
                                    objuser.Education = objuser.ThumbImage = objuser.Speciality = objuser.OtherSpeciality = objuser.ProfRecommendations = objuser.OtherInterests = objuser.Philosophy = objuser.Bio = objuser.Website = objuser.Announce = objuser.ResetToken = "";
                                    objuser.IsLinkExpired = objuser.isAdminAction = false;
                                    db.tblUsers.Add(objuser);

                                    // Each new account gets one tblSetting row, saved by the same
                                    // SaveChanges as the user. On this path FollowMessage and
                                    // NoOneMessage start false, whereas the path without a UserId
                                    // sets both to true.
                                    tblSetting objSetting = new tblSetting();
                                    objSetting.UserId = objuser.UserId;
                                    objSetting.LikeTagGroupId = 2;
                                    objSetting.CommentsGroupId = 2;
                                    objSetting.FollowerRequestGroupId = 1;
                                    objSetting.PhotoTagging = 1;
                                    objSetting.Messaging = 1;
                                    objSetting.ProtectMyPosts = false;
                                    objSetting.AnyOnePhotoTagging = true;
                                    objSetting.FollowMeTag = true;
                                    objSetting.FindByMail = true;
                                    objSetting.FindByZip = true;
                                    objSetting.AnyOneMessage = true;
                                    objSetting.FollowMessage = false;
                                    objSetting.NoOneMessage = false;
                                    objSetting.CreatedDate = dateTimeNow;
                                    objSetting.UpdatedDate = dateTimeNow;
                                    db.tblSettings.Add(objSetting);

                                    // One SaveChanges writes the user and its settings;
                                    // objuser.UserId is read after this call for the token request
                                    // and for the result.
                                    db.SaveChanges();

                                    SignUpFirstStepResult.IsSuccess = true;
                                    // GenerateToken runs on this same context, so its token rows
                                    // join the open transaction and are rolled back if a later
                                    // step throws. A null return just leaves TokenValue empty.
                                    var token= GenerateToken(new TokenRequest() { DeviceToken = objuser.DeviceToken, DeviceType = (int)objuser.DeviceType, UserId = objuser.UserId }, db);
                                    if (token != null) {
                                        SignUpFirstStepResult.TokenValue = token.TokenValue;
                                    }
                                    SignUpFirstStepResult.SignUpStep = Convert.ToInt32(objuser.RegistrationStep);
                                    SignUpFirstStepResult.IsEmailExist = false;
                                    SignUpFirstStepResult.UserId = objuser.UserId;
                                    SignUpFirstStepResult.followCount = db.tblFollows.Count(x => x.FollowByUserId == objuser.UserId);
                                }
                            }
                        }
                        else
                        {
                            // Without a UserId, the request is rejected if either the email or the
                            // social id is already on file. The IsNullOrEmpty test inside the
                            // query stops an empty SocialId from matching the many rows stored
                            // with SocialId set to an empty string.
                            var userDetail = db.tblUsers
                                             .Where(x => x.EmailId == model.EmailId)
                                             .FirstOrDefault();
                            var socialUser = db.tblUsers
                                              .Where(x => x.SocialId == model.SocialId && !string.IsNullOrEmpty(model.SocialId))
                                              .FirstOrDefault();
                            if (userDetail != null || socialUser != null)
                            {
                                SignUpFirstStepResult.loginType = 0;
                                SignUpFirstStepResult.IsSuccess = false;
                                SignUpFirstStepResult.SignUpStep = Convert.ToInt32(model.RegistrationStep);
                                SignUpFirstStepResult.IsEmailExist = true;
                                SignUpFirstStepResult.UserId = 0;

                                // The email match wins when both lookups found a row.
                                // UserType.Value throws if that column is null, which sends
                                // control to the catch and produces a rolled-back failure result.
                                if (userDetail != null)
                                {
                                    SignUpFirstStepResult.UserType = userDetail.UserType.Value;
                                }
                                else if (socialUser != null)
                                {
                                    SignUpFirstStepResult.UserType = socialUser.UserType.Value;
                                }

                                // loginType reports the stored login type of the account that owns
                                // the social id; it stays 0 when only the email clashed.
                                if (!string.IsNullOrEmpty(model.SocialId) && socialUser != null)
                                {
                                    SignUpFirstStepResult.loginType = socialUser.LoginType ?? default(int);
                                }
                            }
                            else
                            {
                                // Creates the account from scratch: most text columns are set to
                                // empty strings, and the user and its settings are saved together
                                // below.
                                tblUser objuser = new tblUser();
                                objuser.EmailId = (model.EmailId);
                                objuser.RegistrationStep = model.RegistrationStep;
                                if (model.DeviceType == 2 || model.DeviceType == 1)
                                {
                                    objuser.DeviceType = model.DeviceType;
                                    if (!string.IsNullOrEmpty(model.DeviceToken))
                                    {
                                        objuser.DeviceToken = model.DeviceToken;
                                    }
                                    else
                                    {
                                        objuser.DeviceToken = string.Empty;
                                    }
                                }
                                else
                                {
                                    objuser.DeviceType = 0;
                                    objuser.DeviceToken = string.Empty;
                                }

                                if (!string.IsNullOrEmpty(model.SocialId))
                                {
                                    objuser.SocialId = model.SocialId;
                                }
                                else
                                {
                                    objuser.SocialId = string.Empty;
                                }

                                if (!string.IsNullOrEmpty(model.ProfileImage))
                                {
                                    objuser.ProfileImage = model.ProfileImage;
                                }
                                else
                                {
                                    objuser.ProfileImage = string.Empty;
                                }

                                // The password hash is set after the profile fields here. The
                                // order has no effect, because nothing is written until the
                                // SaveChanges below.
                                var objPassword = new PBKDF2().HashPassword(model.Password);
                                if (objPassword != null)
                                {
                                    objuser.hashedSalt = objPassword.slatBytes;
                                    objuser.hashedPassword = objPassword.hashedPassword;
                                }
                                objuser.IsActive = true;
                                objuser.IsDeleted = false;
                                objuser.IsBlock = false;
                                objuser.UserType = (int)UserType.Individual;
                                objuser.ProfileState = (int)ProfileStateTypes.Individual;
                                objuser.IsInvisible = false;
                                objuser.DateOfInvisible = DateTime.UtcNow;
                                objuser.ThumbImage = "";
                                objuser.IdentificationNo = string.Empty;
                                objuser.IsFacebookFriend = false;
                                // LoginType is zeroed here together with HelthRate and BadgeCount,
                                // then overwritten from the request before the row is added.
                                objuser.LoginType = objuser.HelthRate = objuser.BadgeCount = 0;
                                objuser.FirstName = objuser.LastName = objuser.City = objuser.State = objuser.Country = objuser.ZipCode = objuser.PhoneNumber = objuser.UserName = objuser.SocialEmailId = objuser.Education = objuser.ThumbImage = objuser.Speciality = objuser.OtherSpeciality = objuser.ProfRecommendations = objuser.OtherInterests = objuser.Philosophy = objuser.Bio = objuser.Website = objuser.Announce = objuser.ResetToken = string.Empty;
                                objuser.IsLinkExpired = objuser.isAdminAction = false;
                                objuser.CreatedDate = dateTimeNow;
                                objuser.UpdatedDate = dateTimeNow;
                                objuser.LoginType = model.LoginType ?? default(int);
                                db.tblUsers.Add(objuser);

                                // Default settings match the earlier creation path, except that
                                // SettingType is set to an empty string and FollowMessage and
                                // NoOneMessage are true.
                                tblSetting objSetting = new tblSetting();
                                objSetting.LikeTagGroupId = 2;
                                objSetting.CommentsGroupId = 2;
                                objSetting.FollowerRequestGroupId = 1;
                                objSetting.PhotoTagging = 1;
                                objSetting.Messaging = 1;
                                objSetting.SettingType = "";
                                objSetting.UserId = objuser.UserId;
                                objSetting.ProtectMyPosts = false;
                                objSetting.AnyOnePhotoTagging = true;
                                objSetting.FollowMeTag = true;
                                objSetting.FindByMail = true;
                                objSetting.FindByZip = true;
                                objSetting.AnyOneMessage = true;
                                objSetting.FollowMessage = true;
                                objSetting.NoOneMessage = true;
                                objSetting.CreatedDate = dateTimeNow;
                                objSetting.UpdatedDate = dateTimeNow;
                                db.tblSettings.Add(objSetting);

                                db.SaveChanges();

                                // loginType is echoed only for social sign-ups; for email sign-ups
                                // it keeps its default.
                                if (!string.IsNullOrEmpty(model.SocialId))
                                {
                                    SignUpFirstStepResult.loginType = model.LoginType ?? default(int);
                                }

                                // As in the other creation path, the token is issued before the
                                // commit, and TokenValue is filled only when GenerateToken
                                // returned a token.
                                var token = GenerateToken(new TokenRequest() { DeviceToken = objuser.DeviceToken, DeviceType = (int)objuser.DeviceType, UserId = objuser.UserId }, db);
                                if (token != null)
                                {
                                    SignUpFirstStepResult.TokenValue = token.TokenValue;
                                }
                                SignUpFirstStepResult.IsSuccess = true;
                                SignUpFirstStepResult.SignUpStep = Convert.ToInt32(objuser.RegistrationStep);
                                SignUpFirstStepResult.IsEmailExist = false;
                                SignUpFirstStepResult.UserId = objuser.UserId;
                                SignUpFirstStepResult.followCount = db.tblFollows.Count(x => x.FollowByUserId == objuser.UserId);
                            }
                        }

                        // The commit comes after every branch has finished. Rejected requests
                        // commit an empty transaction; successful ones commit the user, settings
                        // and token rows together.
                        transaction.Commit();
                    }
                    catch (System.Exception)
                    {
                        // Rollback undoes every save made in this call, token rows included.
                        // UserId keeps whatever the branch set before the exception, so IsSuccess
                        // is the field to test.
                        transaction.Rollback();
                        SignUpFirstStepResult.IsSuccess = false;
                        SignUpFirstStepResult.SignUpStep = Convert.ToInt32(model.RegistrationStep);
                        SignUpFirstStepResult.IsEmailExist = false;
                    }
                }
            }
            return SignUpFirstStepResult;
        }

        /// <summary>
        /// Creates an account together with a tblInvite row for the same email, in one transaction.
        /// For a professional sign-up the invite gets a random identification code, which is
        /// returned in TokenValue. SignUpAccountSetup later makes the user professional only when
        /// the email and this code match an invite row. Unlike FirstStepSignUp, this method issues
        /// no session token and adds the rows without looking up existing users.
        /// </summary>
        public SignUpFirstStepResult SignUpFromWeb(SignUpModelWeb model)
        {
            var SignUpFirstStepResult = new SignUpFirstStepResult();
            var dateTimeNow = DateTime.UtcNow;
            using (var db = new GalnoVoContext())
            {
                using (var transaction = db.Database.BeginTransaction())
                {
                    try
                    {
                        // The invite is recorded with InvitedBy 0, IsInvitedByAdmin true and not
                        // yet accepted; IsProfessional is not set on it here.
                        tblInvite friend = new tblInvite();
                        friend.EmailId = model.EmailId;
                        if (model.isProfessional)
                        {
                            // CommonFunction.RandomString produces the code. A non-professional
                            // invite keeps an empty code, which the setup steps never match,
                            // because they search invites only when a code is supplied.
                            friend.IdentificationNo = CommonFunction.RandomString();
                            SignUpFirstStepResult.TokenValue = friend.IdentificationNo;
                        }
                        else
                        {
                            friend.IdentificationNo = string.Empty;
                        }
                        friend.InvitedBy = 0;
                        friend.IsAccepted = false;
                        friend.IsInvitedByAdmin = true;
                        friend.IsDeleted = false;
                        friend.CreatedDate = DateTime.UtcNow;
                        friend.UpdatedDate = DateTime.UtcNow;
                        db.tblInvites.Add(friend);

                        tblUser objuser = new tblUser();
                        objuser.EmailId = (model.EmailId);
                        objuser.RegistrationStep = model.RegistrationStep;
                        if (model.DeviceType == 2 || model.DeviceType == 1)
                        {
                            objuser.DeviceType = model.DeviceType;
                            if (!string.IsNullOrEmpty(model.DeviceToken))
                            {
                                objuser.DeviceToken = model.DeviceToken;
                            }
                            else
                            {
                                objuser.DeviceToken = string.Empty;
                            }
                        }
                        else
                        {
                            objuser.DeviceType = 0;
                            objuser.DeviceToken = string.Empty;
                        }

                        if (!string.IsNullOrEmpty(model.SocialId))
                        {
                            objuser.SocialId = model.SocialId;
                        }
                        else
                        {
                            objuser.SocialId = string.Empty;
                        }

                        if (!string.IsNullOrEmpty(model.ProfileImage))
                        {
                            objuser.ProfileImage = model.ProfileImage;
                        }
                        else
                        {
                            objuser.ProfileImage = string.Empty;
                        }

                        SignUpFirstStepResult.password = model.Password;
                        var objPassword = new PBKDF2().HashPassword(model.Password);
                        if (objPassword != null)
                        {
                            objuser.hashedSalt = objPassword.slatBytes;
                            objuser.hashedPassword = objPassword.hashedPassword;
                        }
                        objuser.IsActive = true;
                        objuser.IsDeleted = false;
                        objuser.IsBlock = false;
                        objuser.UserType = (int)UserType.Individual;
                        objuser.ProfileState = (int)ProfileStateTypes.Individual;
                        objuser.IsInvisible = false;
                        objuser.DateOfInvisible = DateTime.UtcNow;
                        objuser.ThumbImage = "";
                        objuser.IdentificationNo = string.Empty;
                        objuser.IsFacebookFriend = false;
                        objuser.LoginType = objuser.HelthRate = objuser.BadgeCount = 0;
                        objuser.FirstName = objuser.LastName = objuser.City = objuser.State = objuser.Country = objuser.ZipCode = objuser.PhoneNumber = objuser.UserName = objuser.SocialEmailId = objuser.Education = objuser.ThumbImage = objuser.Speciality = objuser.OtherSpeciality = objuser.ProfRecommendations = objuser.OtherInterests = objuser.Philosophy = objuser.Bio = objuser.Website = objuser.Announce = objuser.ResetToken = "";
                        objuser.IsLinkExpired = objuser.isAdminAction = false;
                        objuser.CreatedDate = dateTimeNow;
                        objuser.UpdatedDate = dateTimeNow;
                        // The user and the invite are both pending until the single SaveChanges
                        // below, so either both rows are written or neither is.
                        db.tblUsers.Add(objuser);

                        tblSetting objSetting = new tblSetting();
                        objSetting.LikeTagGroupId = 2;
                        objSetting.CommentsGroupId = 2;
                        objSetting.FollowerRequestGroupId = 1;
                        objSetting.PhotoTagging = 1;
                        objSetting.Messaging = 1;
                        objSetting.SettingType = "";
                        // Settings use the same defaults as the FirstStepSignUp path without a
                        // UserId.
                        objSetting.UserId = objuser.UserId;
                        objSetting.ProtectMyPosts = false;
                        objSetting.AnyOnePhotoTagging = true;
                        objSetting.FollowMeTag = true;
                        objSetting.FindByMail = true;
                        objSetting.FindByZip = true;
                        objSetting.AnyOneMessage = true;
                        objSetting.FollowMessage = true;
                        objSetting.NoOneMessage = true;
                        objSetting.CreatedDate = dateTimeNow;
                        objSetting.UpdatedDate = dateTimeNow;
                        db.tblSettings.Add(objSetting);

                        db.SaveChanges();

                        if (!string.IsNullOrEmpty(model.SocialId))
                        {
                            // Any social id sets loginType to 1; the request's LoginType is not
                            // consulted here.
                            SignUpFirstStepResult.loginType = 1;
                        }

                        SignUpFirstStepResult.IsSuccess = true;
                        SignUpFirstStepResult.SignUpStep = Convert.ToInt32(objuser.RegistrationStep);
                        SignUpFirstStepResult.IsEmailExist = false;
                        SignUpFirstStepResult.UserId = objuser.UserId;

                        transaction.Commit();
                    }
                    catch (System.Exception)
                    {
                        transaction.Rollback();
                        SignUpFirstStepResult.IsSuccess = false;
                        SignUpFirstStepResult.SignUpStep = Convert.ToInt32(model.RegistrationStep);
                        SignUpFirstStepResult.IsEmailExist = false;
                    }
                }
            }
            return SignUpFirstStepResult;
        }

        /// <summary>
        /// Fills in the personal profile of an existing user and decides between professional and
        /// individual. A non-empty IdentificationNo must match an invite row by the request's
        /// EmailId and that code. A match makes the user Professional and marks the invite accepted
        /// with the full name. No code makes the user Individual. A code without a match fails
        /// without saving anything. Facebook friend ids from the request are then added as rows.
        /// </summary>
        public SignUpFirstStepResult SignUpAccountSetup(SignUpModel model)
        {
            var SignUpFirstStepResult = new SignUpFirstStepResult();
            using (var db = new GalnoVoContext())
            {
                using (var transaction = db.Database.BeginTransaction())
                {
                    try
                    {
                        if (model.UserId > 0)
                        {
                            // The row is tracked by the context, so the assignments below are
                            // written as an update on SaveChanges.
                            var objUserDetails = db.tblUsers.Where(x => x.UserId == model.UserId).Select(x => x).FirstOrDefault();
                            if (objUserDetails != null)
                            {
                                // Only a supplied code triggers the invite lookup, and the email
                                // used for it comes from the request, not from the stored user.
                                if (!string.IsNullOrEmpty(model.IdentificationNo))
                                {
                                    var invite = db.tblInvites.Where(x => x.EmailId == model.EmailId
                                                                       && x.IdentificationNo == model.IdentificationNo)
                                          .FirstOrDefault();
                                    if (invite == null)
                                    {
                                        SignUpFirstStepResult.IsSuccess = false;
                                        SignUpFirstStepResult.SignUpStep = Convert.ToInt32(model.RegistrationStep);
                                        SignUpFirstStepResult.IsIdentificationMatch = false;
                                        SignUpFirstStepResult.UserId = model.UserId;
                                        SignUpFirstStepResult.UserType = 0;
                                        // Returning here skips the commit. Disposing the
                                        // transaction at the end of its using block rolls it back,
                                        // and nothing has been saved yet in this call.
                                        return SignUpFirstStepResult;
                                    }
                                    objUserDetails.ProfileImage = model.ProfileImage;
                                    objUserDetails.IdentificationNo = model.IdentificationNo;
                                    objUserDetails.SocialEmailId = model.SocialEmailId;
                                    objUserDetails.FirstName = model.FirstName;
                                    objUserDetails.LastName = model.LastName;
                                    // UserName joins first and last name with one space, for
                                    // example Ann and Lee give "Ann Lee"; a missing part leaves a
                                    // leading or trailing space.
                                    objUserDetails.UserName = model.FirstName + " " + model.LastName;
                                    objUserDetails.PhoneNumber = model.PhoneNumber;
                                    objUserDetails.City = model.City;
                                    objUserDetails.State = model.State;
                                    objUserDetails.Country = model.Country;
                                    objUserDetails.ZipCode = model.ZipCode;
                                    objUserDetails.IsFacebookFriend = model.isFacebookFriend;
                                    objUserDetails.RegistrationStep = model.RegistrationStep;
                                    objUserDetails.UserType = (int)UserType.Professional;

                                    // Marking the invite accepted and storing the full name happen
                                    // in the same SaveChanges as the user update.
                                    invite.FullName = model.FirstName + " " + model.LastName;
                                    invite.IsAccepted = true;

                                    db.SaveChanges();

                                    SignUpFirstStepResult.IsSuccess = true;
                                    SignUpFirstStepResult.SignUpStep = Convert.ToInt32(objUserDetails.RegistrationStep);
                                    SignUpFirstStepResult.IsEmailExist = false;
                                    SignUpFirstStepResult.IsIdentificationMatch = true;
                                    SignUpFirstStepResult.UserId = model.UserId;
                                    // The result reports UserType 1 on this professional path and
                                    // 0 on the individual path, set as literals rather than read
                                    // from the row.
                                    SignUpFirstStepResult.UserType = 1;
                                    SignUpFirstStepResult.IsProfessional = true;
                                }
                                else
                                {
                                    // Without a code, the same profile fields are copied,
                                    // IdentificationNo is overwritten with the empty or null
                                    // input, and the account becomes Individual.
                                    objUserDetails.ProfileImage = model.ProfileImage;
                                    objUserDetails.IdentificationNo = model.IdentificationNo;
                                    objUserDetails.SocialEmailId = model.SocialEmailId;
                                    objUserDetails.FirstName = model.FirstName;
                                    objUserDetails.LastName = model.LastName;
                                    objUserDetails.UserName = model.FirstName + " " + model.LastName;
                                    objUserDetails.PhoneNumber = model.PhoneNumber;
                                    objUserDetails.City = model.City;
                                    objUserDetails.State = model.State;
                                    objUserDetails.Country = model.Country;
                                    objUserDetails.ZipCode = model.ZipCode;
                                    objUserDetails.IsFacebookFriend = model.isFacebookFriend;
                                    objUserDetails.RegistrationStep = model.RegistrationStep;
                                    objUserDetails.UserType = (int)UserType.Individual;
                                    db.SaveChanges();

                                    SignUpFirstStepResult.IsSuccess = true;
                                    SignUpFirstStepResult.SignUpStep = Convert.ToInt32(objUserDetails.RegistrationStep);
                                    SignUpFirstStepResult.IsEmailExist = false;
                                    SignUpFirstStepResult.IsIdentificationMatch = true;
                                    SignUpFirstStepResult.UserId = model.UserId;
                                    SignUpFirstStepResult.UserType = 0;
                                    SignUpFirstStepResult.IsProfessional = false;
                                }

                                // Every Facebook id in the list becomes a row, including empty ids
                                // and ids already stored for this user; the Updated variant of
                                // this method filters out both.
                                if (model.FacebookFriends != null && model.FacebookFriends.Count > 0)
                                {
                                    var timeNow = DateTime.UtcNow;
                                    var fbfriends = new List<tblFacebookFriend>();
                                    foreach (var item in model.FacebookFriends)
                                    {
                                        tblFacebookFriend friend = new tblFacebookFriend();
                                        friend.CreatedDate = timeNow;
                                        friend.FacebookId = item.FacebookId;
                                        friend.UserId = model.UserId;
                                        friend.IsDeleted = false;
                                        fbfriends.Add(friend);
                                    }

                                    if (fbfriends != null && fbfriends.Count > 0)
                                    {
                                        db.tblFacebookFriends.AddRange(fbfriends);
                                        db.SaveChanges();
                                    }
                                }
                            }
                            else
                            {
                                // A positive but unknown UserId, like a non-positive one below,
                                // yields a failure result followed by a commit that writes
                                // nothing.
                                SignUpFirstStepResult.IsSuccess = false;
                                SignUpFirstStepResult.SignUpStep = Convert.ToInt32(model.RegistrationStep);
                                SignUpFirstStepResult.UserId = model.UserId;
                                SignUpFirstStepResult.UserType = 0;
                            }
                        }
                        else
                        {
                            SignUpFirstStepResult.IsSuccess = false;
                            SignUpFirstStepResult.SignUpStep = Convert.ToInt32(model.RegistrationStep);
                            SignUpFirstStepResult.UserId = model.UserId;
                            SignUpFirstStepResult.UserType = 0;
                        }

                        transaction.Commit();
                    }
                    catch (System.Exception)
                    {
                        transaction.Rollback();
                        SignUpFirstStepResult.IsSuccess = false;
                        SignUpFirstStepResult.SignUpStep = Convert.ToInt32(model.RegistrationStep);
                        SignUpFirstStepResult.IsEmailExist = false;
                        SignUpFirstStepResult.UserId = model.UserId;
                        SignUpFirstStepResult.UserType = 0;
                    }
                }
            }
            return SignUpFirstStepResult;
        }

        /// <summary>
        /// Same flow as SignUpAccountSetup, with these differences. The invite is matched on the
        /// email stored on the user row. A match does not mark the invite accepted. loginType is 1
        /// when SocialEmailId is given and 0 otherwise. Facebook ids are skipped when they are
        /// empty or already stored for the user.
        /// </summary>
        public SignUpFirstStepResult SignUpAccountSetupUpdated(SignUpModel model)
        {
            var SignUpFirstStepResult = new SignUpFirstStepResult();
            using (var db = new GalnoVoContext())
            {
                using (var transaction = db.Database.BeginTransaction())
                {
                    try
                    {
                        if (model.UserId > 0)
                        {
                            var objUserDetails = db.tblUsers.Where(x => x.UserId == model.UserId).Select(x => x).FirstOrDefault();
                            if (objUserDetails != null)
                            {
                                if (!string.IsNullOrEmpty(model.IdentificationNo))
                                {
                                    // Matching on objUserDetails.EmailId means the request's
                                    // EmailId plays no part in this step.
                                    var invite = db.tblInvites.Where(x => x.EmailId == objUserDetails.EmailId
                                                                      && x.IdentificationNo == model.IdentificationNo)
                                         .FirstOrDefault();
                                    if (invite != null)
                                    {
                                        objUserDetails.ProfileImage = model.ProfileImage;
                                        objUserDetails.IdentificationNo = model.IdentificationNo;
                                        objUserDetails.SocialEmailId = model.SocialEmailId;
                                        objUserDetails.FirstName = model.FirstName;
                                        objUserDetails.LastName = model.LastName;
                                        objUserDetails.UserName = model.FirstName + " " + model.LastName;
                                        objUserDetails.PhoneNumber = model.PhoneNumber;
                                        objUserDetails.City = model.City;
                                        objUserDetails.State = model.State;
                                        objUserDetails.Country = model.Country;
                                        objUserDetails.ZipCode = model.ZipCode;
                                        objUserDetails.IsFacebookFriend = model.isFacebookFriend;
                                        objUserDetails.RegistrationStep = model.RegistrationStep;
                                        objUserDetails.UserType = (int)UserType.Professional;

                                        db.SaveChanges();

                                        SignUpFirstStepResult.IsSuccess = true;
                                        SignUpFirstStepResult.SignUpStep = Convert.ToInt32(objUserDetails.RegistrationStep);
                                        SignUpFirstStepResult.IsEmailExist = false;
                                        SignUpFirstStepResult.IsIdentificationMatch = true;
                                        SignUpFirstStepResult.UserId = model.UserId;
                                        SignUpFirstStepResult.UserType = 1;
                                        SignUpFirstStepResult.IsProfessional = true;
                                        // loginType follows SocialEmailId alone: null or empty
                                        // gives 0, and any other text gives 1.
                                        SignUpFirstStepResult.loginType = string.IsNullOrEmpty(model.SocialEmailId) ? 0 : 1;
                                    }
                                    else
                                    {
                                        SignUpFirstStepResult.IsSuccess = false;
                                        SignUpFirstStepResult.SignUpStep = Convert.ToInt32(model.RegistrationStep);
                                        SignUpFirstStepResult.IsIdentificationMatch = false;
                                        SignUpFirstStepResult.UserId = model.UserId;
                                        SignUpFirstStepResult.UserType = 0;
                                        // The early return skips the commit; the using block then
                                        // disposes the transaction, which rolls back, and nothing
                                        // has been saved in this call.
                                        return SignUpFirstStepResult;
                                    }
                                }
                                else
                                {
                                    objUserDetails.ProfileImage = model.ProfileImage;
                                    objUserDetails.IdentificationNo = model.IdentificationNo;
                                    objUserDetails.SocialEmailId = model.SocialEmailId;
                                    objUserDetails.FirstName = model.FirstName;
                                    objUserDetails.LastName = model.LastName;
                                    objUserDetails.UserName = model.FirstName + " " + model.LastName;
                                    objUserDetails.PhoneNumber = model.PhoneNumber;
                                    objUserDetails.City = model.City;
                                    objUserDetails.State = model.State;
                                    objUserDetails.Country = model.Country;
                                    objUserDetails.ZipCode = model.ZipCode;
                                    objUserDetails.IsFacebookFriend = model.isFacebookFriend;
                                    objUserDetails.RegistrationStep = model.RegistrationStep;
                                    objUserDetails.UserType = (int)UserType.Individual;
                                    db.SaveChanges();

                                    SignUpFirstStepResult.IsSuccess = true;
                                    SignUpFirstStepResult.SignUpStep = Convert.ToInt32(objUserDetails.RegistrationStep);
                                    SignUpFirstStepResult.IsEmailExist = false;
                                    SignUpFirstStepResult.IsIdentificationMatch = true;
                                    SignUpFirstStepResult.UserId = model.UserId;
                                    SignUpFirstStepResult.UserType = 0;
                                    SignUpFirstStepResult.IsProfessional = false;
                                    SignUpFirstStepResult.loginType = string.IsNullOrEmpty(model.SocialEmailId) ? 0 : 1;
                                }


                                if (model.FacebookFriends != null && model.FacebookFriends.Count > 0)
                                {
                                    var timeNow = DateTime.UtcNow;
                                    var fbfriends = new List<tblFacebookFriend>();
                                    foreach (var item in model.FacebookFriends)
                                    {
                                        if (!string.IsNullOrEmpty(item.FacebookId))
                                        {
                                            // Each id is checked against stored rows, so repeating
                                            // this step does not duplicate friends saved by an
                                            // earlier call.
                                            if (!db.tblFacebookFriends.Any(x => x.UserId == model.UserId && x.FacebookId == item.FacebookId))
                                            {
                                                tblFacebookFriend friend = new tblFacebookFriend();
                                                friend.CreatedDate = timeNow;
                                                friend.FacebookId = item.FacebookId;
                                                friend.UserId = model.UserId;
                                                friend.IsDeleted = false;
                                                fbfriends.Add(friend);
                                            }
                                        }
                                    }

                                    if (fbfriends != null && fbfriends.Count > 0)
                                    {
                                        db.tblFacebookFriends.AddRange(fbfriends);
                                        db.SaveChanges();
                                    }

                                }
                            }
                            else
                            {
                                SignUpFirstStepResult.IsSuccess = false;
                                SignUpFirstStepResult.SignUpStep = Convert.ToInt32(model.RegistrationStep);
                                SignUpFirstStepResult.UserId = model.UserId;
                                SignUpFirstStepResult.UserType = 0;
                            }
                        }
                        else
                        {
                            SignUpFirstStepResult.IsSuccess = false;
                            SignUpFirstStepResult.SignUpStep = Convert.ToInt32(model.RegistrationStep);
                            SignUpFirstStepResult.UserId = model.UserId;
                            SignUpFirstStepResult.UserType = 0;
                        }

                        transaction.Commit();
                    }
                    catch (System.Exception)
                    {
                        transaction.Rollback();
                        SignUpFirstStepResult.IsSuccess = false;
                        SignUpFirstStepResult.SignUpStep = Convert.ToInt32(model.RegistrationStep);
                        SignUpFirstStepResult.IsEmailExist = false;
                        SignUpFirstStepResult.UserId = model.UserId;
                        SignUpFirstStepResult.UserType = 0;
                    }
                }
            }
            return SignUpFirstStepResult;
        }

        /// <summary>
        /// Saves the professional details of an existing user, then appends category, department
        /// and invite rows. UserCategory, UserDepartment and InviteEmail must be non-null lists: a
        /// null one throws on Count, and the catch rolls back everything, including the profile
        /// update. Rows are appended without checking for existing ones, so repeating the call adds
        /// them again.
        /// </summary>
        public SignUpFirstStepResult SignUpCompleteProfileSetup(SignUpModel model)
        {
            var SignUpFirstStepResult = new SignUpFirstStepResult();
            using (var db = new GalnoVoContext())
            {
                using (var transaction = db.Database.BeginTransaction())
                {
                    try
                    {
                        if (model.UserId > 0)
                        {
                            // The user must already exist; this step never creates an account.
                            var userInfo = db.tblUsers.Where(x => x.UserId == model.UserId).Select(x => x).FirstOrDefault();
                            if (userInfo != null)
                            {
                                // Profile fields are overwritten with the request values as given,
                                // so a null in the request clears the stored value.
                                userInfo.HelthRate = model.HelthRate;
                                userInfo.OtherInterests = model.OtherInterests;
                                userInfo.Speciality = model.Speciality;
                                userInfo.OtherSpeciality = model.OtherSpeciality;
                                userInfo.Website = model.Website;
                                userInfo.Philosophy = model.Philosophy;
                                userInfo.Bio = model.Bio;
                                userInfo.Education = model.Education;
                                userInfo.RegistrationStep = model.RegistrationStep;
                                db.SaveChanges();

                                // Each category id becomes one tblUserCategory row with only
                                // CategoryId and UserId set.
                                if (model.UserCategory.Count > 0)
                                {
                                    List<tblUserCategory> objUserCategory = new List<tblUserCategory>();
                                    foreach (var item in model.UserCategory)
                                    {
                                        tblUserCategory obj = new tblUserCategory();
                                        obj.CategoryId = item;
                                        obj.UserId = model.UserId;
                                        objUserCategory.Add(obj);
                                    }

                                    db.tblUserCategories.AddRange(objUserCategory);
                                    db.SaveChanges();
                                }

                                // Insert User Department Strat
                                if (model.UserDepartment.Count > 0)
                                {
                                    // Each department id becomes one row flagged not deleted,
                                    // stamped with the current UTC time.
                                    List<tblUserDepartment> addUserDepartments = new List<tblUserDepartment>();
                                    foreach (var item in model.UserDepartment)
                                    {
                                        tblUserDepartment obj = new tblUserDepartment();
                                        obj.DepartmentId = item;
                                        obj.UserId = model.UserId;
                                        obj.IsDeleted = false;
                                        obj.CreatedDate = DateTime.UtcNow;
                                        obj.UpdatedDate = DateTime.UtcNow;
                                        addUserDepartments.Add(obj);
                                    }

                                    db.tblUserDepartments.AddRange(addUserDepartments);
                                    db.SaveChanges();
                                }
                                //End

                                if (model.InviteEmail.Count > 0)
                                {
                                    List<tblInvite> toSendInvites = new List<tblInvite>();

                                    foreach (var item in model.InviteEmail)
                                    {
                                        // Blank or malformed addresses are dropped. The invites
                                        // saved here are flagged IsProfessional with an empty
                                        // code, and this method sends no mail for them.
                                        if (!string.IsNullOrEmpty(item) && ExtensionMethods.IsValidEmailAddress(item))
                                        {
                                            tblInvite friend = new tblInvite();
                                            friend.EmailId = item;
                                            friend.IdentificationNo = "";
                                            friend.InvitedBy = model.UserId;
                                            friend.IsProfessional = true;
                                            friend.IsAccepted = false;
                                            friend.IsInvitedByAdmin = false;
                                            friend.IsDeleted = false;
                                            friend.CreatedDate = DateTime.UtcNow;
                                            friend.UpdatedDate = DateTime.UtcNow;
                                            toSendInvites.Add(friend);
                                        }
                                    }
                                    
                                    // When every address was dropped, toSendInvites is empty and
                                    // SaveChanges writes nothing for it.
                                    db.tblInvites.AddRange(toSendInvites);
                                    db.SaveChanges();
                                }

                                SignUpFirstStepResult.IsSuccess = true;
                                SignUpFirstStepResult.SignUpStep = Convert.ToInt32(userInfo.RegistrationStep);
                                SignUpFirstStepResult.IsEmailExist = false;
                                SignUpFirstStepResult.UserId = model.UserId;
                                // UserType is read from the stored row, 0 when null, so the result
                                // reflects whatever the account setup step decided.
                                SignUpFirstStepResult.UserType = userInfo.UserType ?? default(int);
                            }
                            else
                            {
                                SignUpFirstStepResult.IsSuccess = false;
                                SignUpFirstStepResult.SignUpStep = Convert.ToInt32(model.RegistrationStep);
                                SignUpFirstStepResult.UserId = model.UserId;
                                SignUpFirstStepResult.UserType = 0;
                            }
                        }
                        else
                        {
                            SignUpFirstStepResult.IsSuccess = false;
                            SignUpFirstStepResult.SignUpStep = Convert.ToInt32(model.RegistrationStep);
                            SignUpFirstStepResult.UserId = model.UserId;
                            SignUpFirstStepResult.UserType = 0;
                        }

                        transaction.Commit();
                    }
                    catch (System.Exception ex)
                    {
                        transaction.Rollback();
                        SignUpFirstStepResult.IsSuccess = false;
                        SignUpFirstStepResult.SignUpStep = Convert.ToInt32(model.RegistrationStep);
                        SignUpFirstStepResult.IsEmailExist = false;
                        SignUpFirstStepResult.UserId = model.UserId;
                        SignUpFirstStepResult.UserType = 0;
                    }
                }
            }
            return SignUpFirstStepResult;
        }

        /// <summary>
        /// Completes sign-up in two phases. Inside the transaction it adds interests not already
        /// stored, saves location and step, and records invites with mails for valid addresses that
        /// no user has yet, then commits. After the commit, and only on success, it loads the
        /// user's Facebook friends, sends each a push about the join, and stores a matching
        /// tblNotification row outside the transaction.
        /// </summary>
        public SignUpFirstStepResult SignUpFinalStepSetup(SignUpModel model)
        {
            var SignUpFirstStepResult = new SignUpFirstStepResult();
            var dateTimeNow = DateTime.UtcNow;
            // committed records that Commit ran, so the catch can tell a failure in the
            // notification phase from one that still needs a rollback.
            bool committed = false;
            using (var db = new GalnoVoContext())
            {
                using (var transaction = db.Database.BeginTransaction())
                {
                    try
                    {
                        // The placeholder user is replaced by the lookup; if no row matches, user
                        // becomes null and the failure branch runs.
                        var user = new tblUser();
                        if (model.UserId > 0)
                        {
                            user = db.tblUsers.Where(x => x.UserId == model.UserId).Select(x => x).FirstOrDefault();
                            if (user != null)
                            {
                                if (model.UserIntrest != null && model.UserIntrest.Count > 0)
                                {
                                    var objInterest = new List<tblUserInterest>();
                                    foreach (var item in model.UserIntrest)
                                    {
                                        // The Any check queries stored rows, so interests already
                                        // saved for the user are skipped when this step is
                                        // repeated.
                                        if (!db.tblUserInterests.Any(x => x.UserId == model.UserId && x.InterestId == item))
                                        {
                                            tblUserInterest obj = new tblUserInterest();
                                            obj.InterestId = item;
                                            obj.UserId = model.UserId;
                                            obj.IsDeleted = false;
                                            obj.CreatedDate = dateTimeNow;
                                            obj.UpdatedDate = dateTimeNow;
                                            objInterest.Add(obj);
                                        }
                                    }

                                    if (objInterest.Count > 0)
                                    {
                                        db.tblUserInterests.AddRange(objInterest);
                                        db.SaveChanges();
                                    }
                                }

                                // Location and step are saved even when no interests were given.
                                user.City = model.City;
                                user.State = model.State;
                                user.Country = model.Country;
                                user.ZipCode = model.ZipCode;
                                user.RegistrationStep = model.RegistrationStep;
                                db.SaveChanges();
                                // emaillist gets an entry only for addresses that also get an
                                // invite row, so mails and invites pair one to one.
                                List<EmailModel> emaillist = new List<EmailModel>();
                                if (model.InviteEmail != null && model.InviteEmail.Count > 0)
                                {

                                    List<tblInvite> toSendInvites = new List<tblInvite>();
                                    // The template is read once, filled with the invitation title
                                    // and body, then reused for each recipient. ReadEmailformats
                                    // needs a live HTTP request, so this branch throws outside one
                                    // whenever invite emails are given.
                                    string content = ReadEmailformats("GenericaMailer.html");
                                    content = content.Replace("[textTitle]", Utility.MSG_TITLE_NORMAL_INVITATION);
                                    content = content.Replace("[textbody]", Utility.MSG_NORMAL_INVITATION);
                                    foreach (var item in model.InviteEmail)
                                    {
                                        // Addresses already used as EmailId by any user, empty
                                        // addresses and invalid ones get neither an invite row nor
                                        // a mail.
                                        if (db.tblUsers.Where(x => x.EmailId == item).FirstOrDefault() == null && !string.IsNullOrEmpty(item) && ExtensionMethods.IsValidEmailAddress(item))
                                        {
                                            tblInvite friend = new tblInvite();
                                            friend.EmailId = item;
                                            friend.InvitedBy = model.UserId;
                                            friend.IdentificationNo = "";
                                            friend.IsProfessional = false;
                                            friend.IsAccepted = false;
                                            friend.IsInvitedByAdmin = false;
                                            friend.IsDeleted = false;
                                            friend.CreatedDate = dateTimeNow;
                                            friend.UpdatedDate = dateTimeNow;
                                            toSendInvites.Add(friend);
                                            string body = content;
                                            // Every occurrence of "friend" in the filled template
                                            // gets the inviter's name appended. For example, "Your
                                            // friend invited you" becomes "Your friend Ann Lee
                                            // invited you", with two spaces before "invited".
                                            emaillist.Add(new EmailModel
                                            {
                                                mailType = (int)MailTypes.NORAMALINVITE,
                                                subject = Utility.MSG_TITLE_NORMAL_INVITATION,
                                                body = body.Replace("friend", "friend " + user.UserName + " "),
                                                userEmail = item,
                                                userName = ""
                                            });
                                        }
                                    }
                                    if (emaillist.Count > 0)
                                    {
                                        // Mails are sent before the invite rows are saved and
                                        // before the commit, so a failure after this call rolls
                                        // back the rows but not the mails already sent.
                                        new CommonMethods().SendMails(emaillist);
                                    }

                                    if (toSendInvites.Count > 0)
                                    {
                                        db.tblInvites.AddRange(toSendInvites);
                                        db.SaveChanges();
                                    }
                                }

                                // UserName here is whatever the setup step stored, the same name
                                // placed into the invite mails above.
                                SignUpFirstStepResult.IsSuccess = true;
                                SignUpFirstStepResult.SignUpStep = Convert.ToInt32(user.RegistrationStep);
                                SignUpFirstStepResult.IsEmailExist = false;
                                SignUpFirstStepResult.UserId = model.UserId;
                                SignUpFirstStepResult.UserType = user.UserType ?? default(int);
                                SignUpFirstStepResult.UserName = user.UserName;
                            }
                            else
                            {
                                SignUpFirstStepResult.IsSuccess = false;
                                SignUpFirstStepResult.SignUpStep = Convert.ToInt32(model.RegistrationStep);
                                SignUpFirstStepResult.UserId = model.UserId;
                                SignUpFirstStepResult.UserType = 0;
                            }
                        }
                        else
                        {
                            SignUpFirstStepResult.IsSuccess = false;
                            SignUpFirstStepResult.SignUpStep = Convert.ToInt32(model.RegistrationStep);
                            SignUpFirstStepResult.UserId = model.UserId;
                            SignUpFirstStepResult.UserType = 0;
                        }

                        // For failure results this commit writes nothing, and the notification
                        // phase below is skipped.
                        transaction.Commit();
                        committed = true;
                        if (SignUpFirstStepResult.IsSuccess)
                        {
                            List<PushNotificationModel> toSendNotification = new List<PushNotificationModel>();
                            UserProfileRepository pr = new UserProfileRepository();
                            // getFacebookFriendsList supplies each friend's UserId, DeviceToken
                            // and DeviceType, which are read below.
                            List<ResponseFacebookFriends> facebookFriends = pr.getFacebookFriendsList(new RequestFacebook() { UserId = model.UserId });

                            List<tblNotification> notifications = new List<tblNotification>();
                            if (facebookFriends != null && facebookFriends.Count > 0)
                            {
                                foreach (var item in facebookFriends)
                                {
                                    // The badge is the friend's current number of unread
                                    // notifications, read before the new notification is stored,
                                    // so it does not include it.
                                    int badgeCount = db.tblNotifications.Where(x => x.UserId == item.UserId && x.isRead == false).Count();
                                    // One key from RandomString(10) is shared by the push payload
                                    // and the stored tblNotification row, linking the two.
                                    var uniqueKey = CommonFunction.RandomString(10);
                                    FollowFriendNotification friendNotification = new FollowFriendNotification();
                                    friendNotification.badge = badgeCount;
                                    friendNotification.UniqueKey = uniqueKey;
                                    friendNotification.alert = "Your fb friend " + user.UserName + " joined GalnoVo.";
                                    friendNotification.pushType = (int)GalnoVo.Common.Utilities.PushTypes.AddFollowFriend;
                                    friendNotification.ReceiverId = user.UserId;
                                    friendNotification.UserName = user.UserName;
                                    // user.UserType.Value throws when the stored type is null,
                                    // ending the loop before any push is sent, since sending
                                    // happens after the loop.
                                    friendNotification.UserType = user.UserType.Value;
                                    friendNotification.UserId = user.UserId;
                                    friendNotification.ProfileImage = user.ProfileImage;
                                    friendNotification.CreatedDate = dateTimeNow;
                                    PushNotificationModel model1 = new PushNotificationModel();
                                    NotificationJsonResponse<PushTypeTwo> response = new NotificationJsonResponse<PushTypeTwo>();
                                    // Serializing the notification and deserializing it as
                                    // PushTypeTwo copies the properties the two types share by
                                    // JSON name into the aps payload.
                                    response.aps = JsonConvert.DeserializeObject<PushTypeTwo>(JsonConvert.SerializeObject(friendNotification));
                                    model1.message = JsonConvert.SerializeObject(response);
                                    // alert is changed after the push message was serialized, so
                                    // the push text names the new user while the stored
                                    // notification JSON carries the shorter text without the name.
                                    friendNotification.alert = "Your fb friend joined GalnoVo.";
                                    model1.deviceKey = item.DeviceToken;
                                    model1.deviceType = item.DeviceType;
                                    toSendNotification.Add(model1);

                                    notifications.Add(new tblNotification()
                                    {
                                        senderId = user.UserId,
                                        UniqueId = uniqueKey,
                                        IsDeleted = false,
                                        isRead = false,
                                        NotificationJson = JsonConvert.SerializeObject(friendNotification),
                                        UserId = item.UserId,
                                        NotificationType = (int)PushTypes.AddFollowFriend,
                                        CreatedDate = dateTimeNow
                                    });
                                }

                                // Pushes are sent first; the notification rows are then saved by a
                                // plain SaveChanges on the context whose transaction is already
                                // committed.
                                if (toSendNotification.Count > 0)
                                {
                                    new PushNotificationRepository().sendPushNotification(toSendNotification);

                                    db.tblNotifications.AddRange(notifications);
                                    db.SaveChanges();
                                }
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // The steps are saved once committed; only the friends' notifications failed.
                        if (committed)
                            return SignUpFirstStepResult;
                        // Reached only before Commit; Rollback undoes the interest, profile and
                        // invite rows written in this call.
                        transaction.Rollback();
                        SignUpFirstStepResult.IsSuccess = false;
                        SignUpFirstStepResult.SignUpStep = Convert.ToInt32(model.RegistrationStep);
                        SignUpFirstStepResult.IsEmailExist = false;
                        SignUpFirstStepResult.UserId = model.UserId;
                        SignUpFirstStepResult.UserType = 0;
                    }
                }
            }
            return SignUpFirstStepResult;
        }

        /// <summary>
        /// Pages through usp_GetDiscoverUserList for the requesting user. It returns either an
        /// empty list or a single wrapper holding every row of the page together with the
        /// RegistrationStep echoed from the request. Page 0 is treated as page 1, empty coordinates
        /// are sent as "0.0", and each row's Departments XML is turned into DepartmentList. Errors
        /// are logged and rethrown.
        /// </summary>
        public List<ResponseDiscoverUserList> DiscoverUsersList(RequestDiscoverUsers request)
        {
            List<ResponseDiscoverUserList> objResult = new List<ResponseDiscoverUserList>();
            List<ResponseDiscoverUsers> objUsersResult = new List<ResponseDiscoverUsers>();
            using (var DbContext = new GalnoVoContext())
            {
                try
                {
                    // The page size is fixed by AppConstant.PageSize; the client only chooses the
                    // page number.
                    int page = AppConstant.PageSize;
                    if (request.pageNo == 0)
                    {
                        request.pageNo = 1;
                    }
                    // Only an empty string is replaced with "0.0"; any other value, null included,
                    // goes to the procedure unchanged.
                    if (request.latitude == "")
                    {
                        request.latitude = "0.0";
                    }
                    if (request.longitude == "")
                    {
                        request.longitude = "0.0";
                    }
                    // The EXEC text passes the parameters by position, so their order must match
                    // the procedure's parameter list; the coordinates are sent as strings.
                    objUsersResult = DbContext.Database.SqlQuery<ResponseDiscoverUsers>("EXEC usp_GetDiscoverUserList @userId,@pageSize,@pageNo,@showFbUser,@isLocationEnabled,@currentLat,@currentLng"
                                , new SqlParameter("@userId", request.userId)
                                , new SqlParameter("@pageSize", page)
                                , new SqlParameter("@pageNo", request.pageNo)
                                , new SqlParameter("@showFbUser", request.showFbUser)
                                , new SqlParameter("@isLocationEnabled", request.isLocationEnabled)
                                , new SqlParameter("@currentLat", request.latitude)
                                , new SqlParameter("@currentLng", request.longitude)
                                ).ToList();

                    if (objUsersResult != null && objUsersResult.Count > 0)
                    {
                        // Rows without department XML are left as returned. For the rest, the
                        // nested shape is parsed, for example
                        // <Departments><DepartmentId><DepartmentId>4</DepartmentId></DepartmentId></Departments>
                        // gives one entry with id 4.
                        foreach (var discoverUser in objUsersResult.Where(x => !string.IsNullOrEmpty(x.Departments)))
                        {
                            List<DepartmentList> obj = (from ele in
                                                            XDocument.Parse(discoverUser.Departments).Element("Departments").Elements("DepartmentId")
                                                        select new DepartmentList
                                                        {
                                                            DepartmentId = Convert.ToInt32(ele.Element("DepartmentId").Value)
                                                        }).ToList();
                            // Only a non-empty parse replaces the raw string, so a Departments
                            // root with no DepartmentId children leaves Departments untouched and
                            // DepartmentList unset.
                            if (obj != null && obj.Count > 0)
                            {
                                discoverUser.DepartmentList = obj;
                                discoverUser.Departments = string.Empty;
                            }
                        }

                        // All rows go into one wrapper object, so the returned list has one
                        // element when the page has users and none otherwise.
                        objResult.Add(new ResponseDiscoverUserList()
                        {
                            DiscoverUsers = objUsersResult,
                            RegistrationStep = request.RegistrationStep
                        });
                    }

                    return objResult;
                }
                catch (Exception ex)
                {
                    ExtensionMethods.ErrorLog(ex.Message, "UserPostCommentRepository.cs", "DiscoverUsersList", request);
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Reports whether the address is on file as a user's EmailId or as a SocialEmailId,
        /// checking the second only when the first finds nothing. Any exception is logged and
        /// leaves the result false.
        /// </summary>
        public bool IsRegisteredMail(SignUpModel model)
        {
            bool result = false;
            try
            {
                using (var db = new GalnoVoContext())
                {
                    result = db.tblUsers.Any(x => x.EmailId == model.EmailId);

                    if (!result)
                    {
                        result = db.tblUsers.Any(x => x.SocialEmailId == model.EmailId);
                    }
                }
            }
            catch (Exception ex)
            {
                ExtensionMethods.ErrorLog(ex.Message, "SignUpRepository.cs", "IsRegisteredMail", model);
            }

            return result;
        }

        /// <summary>
        /// Loads a template from the site's ~/MailTemplate folder through HttpContext.Current, so
        /// it can only run inside an ASP.NET request, and a missing file throws. Every #androidurl
        /// and #iosurl is then replaced with the app setting of the same name. A missing setting
        /// gives a null replacement value, which String.Replace treats as removal of the
        /// placeholder.
        /// </summary>
        public string ReadEmailformats(string Filename)
        {
            string ReadMailBody = null;
            using (StreamReader reader = new StreamReader(HttpContext.Current.Server.MapPath("~/MailTemplate/" + Filename)))
            {
                ReadMailBody = reader.ReadToEnd();
            }
            ReadMailBody = ReadMailBody.Replace("#androidurl", Convert.ToString(ConfigurationManager.AppSettings["androidurl"]));
            ReadMailBody = ReadMailBody.Replace("#iosurl", Convert.ToString(ConfigurationManager.AppSettings["iosurl"]));
            return ReadMailBody;
        }


        /// <summary>
        /// Pages through usp_GetDiscoverUserPosts, treating page 0 as page 1. Each row is copied
        /// into a new ResponseDiscoverPost whose Category list is parsed from the Categories XML
        /// and whose raw Categories string is cleared. Errors are logged and rethrown.
        /// </summary>
        public List<ResponseDiscoverPost> DiscoverPostUsersList(RequestDiscoverPostNew request)
        {
            List<ResponseDiscoverPost> objDiscoverPosts = new List<ResponseDiscoverPost>();
            using (var DbContext = new GalnoVoContext())
            {
                try
                {
                    int page = AppConstant.PageSize;
                    if (request.pageNo == 0)
                    {
                        request.pageNo = 1;
                    }

                    // Same positional EXEC pattern as DiscoverUsersList, without the location
                    // parameters.
                    var posts = DbContext.Database.SqlQuery<ResponseDiscoverPost>("EXEC usp_GetDiscoverUserPosts @userId,@pageSize,@pageNo,@showFbUser"
                               , new SqlParameter("@userId", request.userId)
                               , new SqlParameter("@pageSize", page)
                               , new SqlParameter("@pageNo", request.pageNo)
                               , new SqlParameter("@showFbUser", request.showFbUser)
                               ).ToList();

                    // Categories runs in memory because posts is already a list; one malformed XML
                    // value throws and ends the whole call.
                    return posts.Select(x => new ResponseDiscoverPost()
                    {
                        AttachmentType = x.AttachmentType,
                        AttachmentUrl = x.AttachmentUrl,
                        CommentCount = x.CommentCount,
                        LikeCount = x.LikeCount,
                        PostMessage = x.PostMessage,
                        PostTitle = x.PostTitle,
                        UserId = x.UserId,
                        UserName = x.UserName,
                        UserPostId = x.UserPostId,
                        UserType = x.UserType,
                        ViewCount = x.ViewCount,
                        Category = Categories(x.Categories),
                        Categories = string.Empty
                    }).ToList();
                }
                catch (Exception ex)
                {
                    ExtensionMethods.ErrorLog(ex.Message, "UserPostCommentRepository.cs", "DiscoverPostUsersList", request);
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Builds a feed from usp_GetDiscoverUserPostsV2. Each row is copied into a Feed with null
        /// strings turned into empty ones. Its XML columns are parsed into categories, comments,
        /// tagged users and departments, and its attachments are loaded by a separate query per
        /// post. On an exception, the error is logged and the object is returned as filled so far;
        /// userId and feeds are assigned only after the loop, so they stay unset.
        /// </summary>
        public RootEventObject DiscoverPostUsersListV2(RequestDiscoverPostNew req)
        {
            var userId = req.userId;
            var page = AppConstant.PageSize;
            RootEventObject outputObj = new RootEventObject();
            
            try
            {
                using (var DbContext = new GalnoVoContext())
                {
                    // pageNo is passed unchanged here, so page 0 reaches the procedure as 0.
                    var posts = DbContext.Database.SqlQuery<UserFeedViewModel>("EXEC usp_GetDiscoverUserPostsV2 @userId,@pageSize,@pageNo,@showFbUser"
                               , new SqlParameter("@userId", req.userId)
                               , new SqlParameter("@pageSize", page)
                               , new SqlParameter("@pageNo", req.pageNo)
                               , new SqlParameter("@showFbUser", req.showFbUser)
                               ).ToList();

                    List<Feed> feedRes = new List<Feed>();

                    foreach (var item in posts)
                    {
                        var obj = new Feed();
                        obj.IsFollowing = item.IsFollowing;
                        obj.UserPostId = item.UserPostId;
                        obj.UserId = item.UserId;
                        // Null text from the procedure becomes an empty string, while numeric,
                        // flag and date fields are copied as they are.
                        obj.PostTitle = item.PostTitle ?? "";
                        obj.PostMessage = item.PostMessage ?? "";
                        obj.FileType = item.FileType;
                        obj.mylikeStatus = item.mylikeStatus;
                        obj.mySaveStatus = item.mySaveStatus;
                        obj.LikeCount = item.LikeCount;
                        obj.CommentCount = item.CommentCount;
                        obj.ReportedCount = item.ReportedCount;
                        obj.ViewCount = item.ViewCount;
                        obj.FirstName = item.FirstName ?? "";
                        obj.LastName = item.LastName ?? "";
                        obj.UserType = item.UserType;
                        obj.Url = item.Url;
                        obj.ProfileImage = item.ProfileImage ?? "";
                        obj.City = item.City ?? "";
                        obj.State = item.State ?? "";
                        obj.Country = item.Country ?? "";
                        obj.ZipCode = item.ZipCode ?? "";
                        obj.UserName = item.UserName ?? "";
                        obj.attachment = item.attachment ?? "";
                        obj.updateddate = item.UpdatedDate;
                        obj.DepartmentId = item.DepartmentId;
                        obj.IsPublish = item.IsPublish;
                        // IsPrivate is always false in this listing and is not read from the row.
                        obj.IsPrivate = false;
                        obj.IsNotificationsOn = item.IsNotificationsOn;
                        // A malformed value in any XML column throws inside these helpers, and
                        // through the catch it ends the whole listing.
                        obj.mappedCategory = CategoriesV2(item.Categories);
                        obj.feedcommentList = Comments(item.comment);
                        obj.taggedTo = TaggedUsers(item.taggeduser);
                        obj.DepartmentList = Departments(item.Departments);
                        obj.videoDuration = item.videoDuration;
                        
                        // One query per post loads all of its attachment rows, so a page of N
                        // posts runs N+1 queries in total.
                        var feedFile = DbContext.Database.SqlQuery<tblUserPostAttachment>("select * from tblUserPostAttachment where UserPostId=@id",
                            new SqlParameter("id", obj.UserPostId)).ToList();

                        // Files is set for every post, as an empty list when the post has no
                        // attachments.
                        if (feedFile != null)
                        {
                            List<PostFile> files = new List<PostFile>();

                            foreach(var feed in feedFile)
                            {
                                var feedItem = new PostFile();
                                // Missing numeric attachment metadata becomes 0.
                                feedItem.FileType = feed.AttachmentType ?? default(int);
                                feedItem.videoDuration = feed.AttachmentDuration ?? default(int);
                                feedItem.FileHeight = feed.AttachmentFileHeight ?? default(int);
                                feedItem.FileWidth = feed.AttachmentFileWidth ?? default(int);
                                feedItem.FileUrl = feed.AttachmentUrl;

                                files.Add(feedItem);
                            }
                            
                            obj.Files = files;
                        }
                        feedRes.Add(obj);
                    }
                    outputObj.userId = userId;
                    outputObj.feeds = feedRes;
                }
            }
            catch (Exception ex)
            {
                ExtensionMethods.ErrorLog(ex.Message, "UserPostCommentRepository.cs", "DiscoverPostUsersListV2", req);
            }
            return outputObj;
        }

        /// <summary>
        /// Turns the tagged-user XML into SharedUser entries. Each row under parentNode must hold
        /// userID, UserName, UserType and profileImage elements, and a row missing one throws. For
        /// example, a single row with userID 5 and UserType 1 gives one user with those values.
        /// Null or empty input gives an empty list.
        /// </summary>
        private List<SharedUser> TaggedUsers(string taggeduser)
        {
            List<SharedUser> sharedUserList = new List<SharedUser>();
            if (!string.IsNullOrEmpty(taggeduser))
            {
                var sharedUser = (from element in
                                     XDocument.Parse(taggeduser).Element("parentNode").Elements("row")
                                  select new SharedUser
                                  {
                                      UserId = Convert.ToInt64(element.Element("userID").Value),
                                      UserName = element.Element("UserName").Value ?? "",
                                      UserType = Convert.ToInt32(element.Element("UserType").Value),
                                      tagToProfileImage = element.Element("profileImage").Value ?? ""
                                  }).ToList();
                if (sharedUser != null && sharedUser.Count > 0)
                {
                    sharedUserList = sharedUser;
                }
            }
            return sharedUserList;
        }

        /// <summary>
        /// Parses comment XML with the same parentNode and row shape, reading CommentId, userID,
        /// CreatedDate, CommentText, UserName and profileImage from each row. Ids stay strings, and
        /// CreatedDate is parsed by Convert.ToDateTime using the current culture.
        /// </summary>
        private List<Comments> Comments(string comment)
        {
            List<Comments> comments = new List<Comments>();
            if (!string.IsNullOrEmpty(comment))
            {
                var CommentModel = (from element in
                                                    XDocument.Parse(comment).Element("parentNode").Elements("row")
                                    select new Comments
                                    {
                                        commentId = element.Element("CommentId").Value ?? "",
                                        commentedId = element.Element("userID").Value ?? "",
                                        createdDate = Convert.ToDateTime(element.Element("CreatedDate").Value),
                                        comment = element.Element("CommentText").Value ?? "",
                                        commentedBy = element.Element("UserName").Value ?? "",
                                        commentUserImage = element.Element("profileImage").Value ?? "",
                                    }).ToList();

                if (CommentModel != null && CommentModel.Count > 0)
                {
                    comments = CommentModel;
                }
            }
            return comments;
        }
        /// <summary>
        /// Reads each CategoryId element under the Categories root and takes its inner
        /// PostCategoryId as an int. For example,
        /// &lt;Categories&gt;&lt;CategoryId&gt;&lt;PostCategoryId&gt;3&lt;/PostCategoryId&gt;&lt;/CategoryId&gt;&lt;/Categories&gt;
        /// gives one entry with Id 3. Empty input gives an empty list.
        /// </summary>
        private List<RequestCommonList> CategoriesV2(string Category)
        {
            List<RequestCommonList> CategoriesList = new List<RequestCommonList>();
            if (!string.IsNullOrEmpty(Category))
            {
                var CategoryModel = (from ele in
                                        XDocument.Parse(Category).Element("Categories").Elements("CategoryId")
                                     select new RequestCommonList
                                     {
                                         Id = Convert.ToInt32(ele.Element("PostCategoryId").Value)
                                     }).ToList();

                if (CategoryModel != null && CategoryModel.Count > 0)
                {
                    CategoriesList = CategoryModel;
                }
            }

            return CategoriesList;
        }
        /// <summary>
        /// Uses the same nested shape that DiscoverUsersList parses inline: a Departments root
        /// whose DepartmentId elements each hold a DepartmentId child with the number.
        /// </summary>
        private List<DepartmentList> Departments(string department)
        {
            List<DepartmentList> departmentsList = new List<DepartmentList>();
            if (!string.IsNullOrEmpty(department))
            {
                var departmentModel = (from ele in
                                        XDocument.Parse(department).Element("Departments").Elements("DepartmentId")
                                       select new DepartmentList
                                       {
                                           DepartmentId = Convert.ToInt32(ele.Element("DepartmentId").Value)
                                       }).ToList();

                if (departmentModel != null && departmentModel.Count > 0)
                {
                    departmentsList = departmentModel;
                }
            }

            return departmentsList;
        }
        /// <summary>
        /// Same parsing as CategoriesV2, but produces ResponseCategory items with CategoryId, as
        /// used by DiscoverPostUsersList.
        /// </summary>
        private List<ResponseCategory> Categories(string Category)
        {
            List<ResponseCategory> CategoriesList = new List<ResponseCategory>();
            if (!string.IsNullOrEmpty(Category))
            {
                var CategoryModel = (from ele in
                                        XDocument.Parse(Category).Element("Categories").Elements("CategoryId")
                                     select new ResponseCategory
                                     {
                                         CategoryId = Convert.ToInt32(ele.Element("PostCategoryId").Value)
                                     }).ToList();

                if (CategoryModel != null && CategoryModel.Count > 0)
                {
                    CategoriesList = CategoryModel;
                }
            }

            return CategoriesList;
        }
    }
}
