/*
 * Serves account endpoints under the api route prefix for email login, social login and
 * password-reset requests. Each action asks the injected ILoginRepository for a status, maps it to
 * a message and code in a Response<T> body, and returns that through Converter.ApiResponseMessage.
 * Every branch passes HttpStatusCode.OK, so callers must read the body's success flag and code,
 * not the HTTP status. Exceptions inside an action are caught and returned the same way, with
 * CODE_EXCEPTION and the exception text. The reset flow generates a random token, stores it
 * against the account email, and then mails a link that carries it.
 */
using GalnoVo.Api.CommonUtility;
using GalnoVo.Api.Filters;
using GalnoVo.Api.Models;
using GalnoVo.Common.Interface;
using GalnoVo.Common.Model;
using GalnoVo.Common.Utilities;
using GalnoVo.Infrastructure;
using GalnoVo.Infrastructure.Repository;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using Ninject;

namespace GalnoVo.Api.Controllers
{
    [RoutePrefix("api")]
    public class LoginController : ApiController
    {
        #region private variable
        /// <summary>
        /// Repository supplied by the constructor; the account lookups and updates in these actions
        /// go through it.
        /// </summary>
        private ILoginRepository _ILoginRepository;

        #endregion

        #region public variable
        /// <summary>
        /// Holds the result each action builds just before returning it; only its value within the
        /// current call matters.
        /// </summary>
        IHttpActionResult responseIHttpActionResult;
        #endregion
        /// <summary>
        /// Takes the repository by constructor injection and keeps it for all actions.
        /// </summary>
        public LoginController(ILoginRepository ILoginRepository)
        {
            _ILoginRepository = ILoginRepository;
        }

        /// <summary>
        /// POST at api/emaillogin, documented as returning Response&lt;LoginResponse&gt;, and
        /// guarded by CommonAuthorization before the body runs.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response<LoginResponse>))]
        [Route("emaillogin")]
        [CommonAuthorization]
        public IHttpActionResult EmailLogin(LoginViewModel userLogin)
        {
            // Logs the incoming email before any check. The null test keeps this log call from
            // throwing when the request body is missing.
            ExtensionMethods.ErrorLog("Login Request", "LoginController.cs", "EmailLogin", userLogin != null ? userLogin.EmailId : null);

            Response<LoginResponse> response = new Response<LoginResponse>();
            List<LoginResponse> data = new List<LoginResponse>();
            try
            {

                // Step one: a "0" from isEmailExist means no account exists for this email, and
                // the call answers with InValidUser status and CODE_DATA_NOT_FOUND. The second
                // argument is 0 here and 1 in SocialLogin, where a social id is passed instead of
                // an email. If userLogin is null, this dereference throws and the catch below
                // answers.
                if (_ILoginRepository.isEmailExist(userLogin.EmailId,0) == "0")
                {
                    data.Add(new LoginResponse { StatusCode = (int)LoginStausCode.InValidUser });
                    response = response.Create(false, Utility.MSG_EMAIL_NOT_REGISTERED, Utility.CODE_DATA_NOT_FOUND, data);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, System.Net.HttpStatusCode.OK);
                    return responseIHttpActionResult;
                }
                else
                {
                    // Step two: the credential check returns a code string. "1", "2", "4" and "5"
                    // each end the request with their own message; any other value, for example
                    // "3", falls through to the real login.
                    string Exist = _ILoginRepository.IsCredentialsExistNew(userLogin);
                    if (Exist == "1")
                    {
                        response = response.Create(false, Utility.MSG_Clnt_Inv_Email, Utility.CODE_DATA_NOT_FOUND, data);
                        responseIHttpActionResult = new Converter().ApiResponseMessage(response, System.Net.HttpStatusCode.OK);
                        return responseIHttpActionResult;
                    }
                    else if (Exist == "2")
                    {
                        response = response.Create(false, Utility.MSG_Clnt_Inv_Pass, Utility.CODE_DATA_NOT_FOUND, data);
                        responseIHttpActionResult = new Converter().ApiResponseMessage(response, System.Net.HttpStatusCode.OK);
                        return responseIHttpActionResult;
                    }
                    else if (Exist == "4")
                    {
                        response = response.Create(false, Utility.MSG_Clnt_Block_User, Utility.CODE_DATA_NOT_FOUND, data);
                        responseIHttpActionResult = new Converter().ApiResponseMessage(response, System.Net.HttpStatusCode.OK);
                        return responseIHttpActionResult;
                    }
                    else if (Exist == "5")
                    {
                        response = response.Create(false, Utility.MSG_Clnt_Delete_User, Utility.CODE_DATA_NOT_FOUND, data);
                        responseIHttpActionResult = new Converter().ApiResponseMessage(response, System.Net.HttpStatusCode.OK);
                        return responseIHttpActionResult;
                    }
                    else
                    {
                        // Step three: Login returns the account, and a UserId above zero counts as
                        // success. The result is added to data in both outcomes, so the client
                        // always receives its StatusCode.
                        LoginResponse result = _ILoginRepository.Login(userLogin);
                        data.Add(result);
                        if (result.UserId > 0)
                        {
                            response = response.Create(true, Utility.LOGIN_SUCCESSFUL, Utility.CODE_SUCCESS_RESPONSE, data,"");
                            responseIHttpActionResult = new Converter().ApiResponseMessage(response, System.Net.HttpStatusCode.OK);
                            ExtensionMethods.ErrorLog("Login Response", "LoginController.cs", "EmailLogin", response);
                            return responseIHttpActionResult;
                        }
                        else
                        {
                            ExtensionMethods.ErrorLog("Login Failed Response", "LoginController.cs", "EmailLogin", userLogin.EmailId);
                            string message = "User detail not found.";
                            // On failure the message is chosen from StatusCode: Blocked and
                            // UserNotExist get specific texts, and every other status keeps the
                            // generic one.
                            if (result.StatusCode == (int)LoginStausCode.Blocked)
                            {
                                message = "This user has been blocked by admin.Please contact to GalnoVo admin.";
                            }
                            else if (result.StatusCode == (int)LoginStausCode.UserNotExist)
                            {
                                message = "User not exist.Please signup before login.";
                            }
                            response = response.Create(false, message, Utility.CODE_DATA_NOT_FOUND, data);
                            responseIHttpActionResult = new Converter().ApiResponseMessage(response, System.Net.HttpStatusCode.OK);
                            return responseIHttpActionResult;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a repository failure, becomes a CODE_EXCEPTION body
                // whose message is the exception text. Data keeps whatever was added before the
                // failure.
                ExtensionMethods.ErrorLog(ex.Message, "LoginController.cs", "EmailLogin", userLogin != null ? userLogin.EmailId : null);
                response = response.Create(false, ex.Message.ToString(), Utility.CODE_EXCEPTION, data);
                responseIHttpActionResult = new Converter().ApiResponseMessage(response, System.Net.HttpStatusCode.OK);
                return responseIHttpActionResult;
            }
        }

        /// <summary>
        /// POST at api/sociallogin, guarded by CommonAuthorization. Same shape as EmailLogin, but
        /// keyed on the social id, with no credential-code step and no logging.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response<LoginResponse>))]
        [Route("sociallogin")]
        [CommonAuthorization]
        public IHttpActionResult SocialLogin(SocLoginViewModel userLogin)
        {
            Response<LoginResponse> response = new Response<LoginResponse>();
            List<LoginResponse> data = new List<LoginResponse>();
            try
            {
                // An unknown social id ends the call with InValidUser and MSG_Clnt_Inv_SocId.
                // Otherwise FacebookLogin both finds and returns the account.
                if (_ILoginRepository.isEmailExist(userLogin.SocialId, 1) == "0")
                {
                    data.Add(new LoginResponse { StatusCode = (int)LoginStausCode.InValidUser });
                    response = response.Create(false, Utility.MSG_Clnt_Inv_SocId, Utility.CODE_DATA_NOT_FOUND, data);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, System.Net.HttpStatusCode.OK);
                    return responseIHttpActionResult;
                }
                
                LoginResponse result = _ILoginRepository.FacebookLogin(userLogin);
                data.Add(result);
                if (result.UserId > 0)
                {
                    // Success answers with MSG_DataReceived, not the LOGIN_SUCCESSFUL text that
                    // EmailLogin uses.
                    response = response.Create(true, Utility.MSG_DataReceived, Utility.CODE_SUCCESS_RESPONSE, data);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, System.Net.HttpStatusCode.OK);
                    return responseIHttpActionResult;
                }
                else
                {
                    string message = "User detail not found.";
                    if (result.StatusCode == (int)LoginStausCode.Blocked)
                    {
                        message = "This user has been blocked by admin.Please contact to GalnoVo admin.";
                    }
                    else if (result.StatusCode == (int)LoginStausCode.UserNotExist)
                    {
                        message = "User not exist.Please signup before login.";
                    }
                    response = response.Create(false, message, Utility.CODE_DATA_NOT_FOUND, data);
                    responseIHttpActionResult = new Converter().ApiResponseMessage(response, System.Net.HttpStatusCode.OK);
                    return responseIHttpActionResult;
                }
            }
            catch (Exception ex)
            {
                string jsonData = JsonConvert.SerializeObject(userLogin, Formatting.Indented);
                // The exception body carries a fresh empty list, so no partial result reaches the
                // client.
                response = response.Create(false, ex.Message.ToString(), Utility.CODE_EXCEPTION, new List<LoginResponse>());
                responseIHttpActionResult = new Converter().ApiResponseMessage(response, System.Net.HttpStatusCode.OK);
                return responseIHttpActionResult;
            }
        }

        /// <summary>
        /// POST at api/forgotpassword. It rejects unknown emails, loads the account, refuses
        /// accounts that have a social id, then stores a new token and mails a reset link.
        /// </summary>
        [ResponseType(typeof(Response<object>))]
        [Route("forgotpassword")]
        [AcceptVerbs("POST")]
        public IHttpActionResult ForgotPassword(ForgotPasswordViewModel passwordModel)
        {
            Response<object> response = new Response<object>();
            List<object> data = new List<object>();
            ForgotPasswordModelResponse Logindetail = new ForgotPasswordModelResponse();
            try
            {
                // Unregistered emails answer with CODE_OTHER_ISSUE rather than the data-not-found
                // code the login actions use.
                if (_ILoginRepository.isEmailExist(passwordModel.emailId, 0) == "0")
                {
                    response = response.Create(false, Utility.MSG_EMAIL_UNREGISTERED, Utility.CODE_OTHER_ISSUE, data);
                    return new Converter().ApiResponseMessage(response, System.Net.HttpStatusCode.OK);
                }
                else
                {
                    Logindetail = _ILoginRepository.ForgotPassword(passwordModel);
                    // A null account answers with CODE_DATA_NOT_FOUND and an empty message.
                    if (Logindetail != null )
                    {
                        // Only accounts without a SocialId get a reset token; accounts with one
                        // answer with MSG_SOCIAL_LOGIN and CODE_SOCIAL_LOGIN.
                        if(string.IsNullOrEmpty(Logindetail.SocialId))
                        {
                            // The token is stored before the mail is built, so the link is already
                            // valid when the mail arrives. If storing fails, no mail is sent and
                            // MSG_ErrorOccure is returned.
                            string token = GenerateResetToken(25);
                            string emailId = Logindetail.emailId;
                            bool isAdded = _ILoginRepository.InsertPasswordResetToken(token, emailId);
                            if (isAdded)
                            {
                                //send email
                                WebSendMailModel mailerMessage = new WebSendMailModel();
                                UserNameandEmail userdetail = new UserNameandEmail();
                                if (mailerMessage != null)
                                {
                                    Cryptography.TripleDESAlgo mAlgo = new Cryptography.TripleDESAlgo();

                                    var secureKey = ConfigurationManager.AppSettings["secureKey"];


                                    // The name and address for the mail come from a second lookup
                                    // by the requested email, and the mail goes to the address
                                    // that lookup returns.
                                    userdetail = _ILoginRepository.GetUserEmailandName(passwordModel.emailId);


                                    mailerMessage.emailContent = new SignUpRepository().ReadEmailformats(MailerTypes.ForgetPassword);


                                    mailerMessage.subject = "Forget Password";

                                    // The link is AppConstant.SiteUrl, then
                                    // /Home/ResetPassword?token=, then the 25 token characters.
                                    // The token holds only A to Z and 0 to 9, so it needs no URL
                                    // encoding.
                                    string Callbackurl = AppConstant.SiteUrl + "/Home/ResetPassword?token=" + token;



                                    // The template's [UserName] and [ClickHere] placeholders are
                                    // replaced with the user's name and the link; any other
                                    // placeholder stays as written.
                                    mailerMessage.emailContent = mailerMessage.emailContent.Replace("[UserName]", userdetail.name).Replace("[ClickHere]", Callbackurl);


                                    new CommonMethods().SendMails(userdetail.emailId, mailerMessage.subject, mailerMessage.emailContent);


                                }
                                // Success is reported once SendMails returns without throwing; a
                                // throw lands in the catch below instead.
                                response = response.Create(true, Utility.MSG_ResetPassword, Utility.CODE_SUCCESS_RESPONSE, data);
                                return new Converter().ApiResponseMessage(response, System.Net.HttpStatusCode.OK);
                            }
                            else
                            {
                                response = response.Create(false, Utility.MSG_ErrorOccure, Utility.CODE_OTHER_ISSUE, data);
                                return new Converter().ApiResponseMessage(response, System.Net.HttpStatusCode.OK);
                            }
                        }
                        else
                        {
                            response = response.Create(false, Utility.MSG_SOCIAL_LOGIN, Utility.CODE_SOCIAL_LOGIN, data);
                            return new Converter().ApiResponseMessage(response, System.Net.HttpStatusCode.OK);
                        }
                      
                    }
                    else
                    {
                        response = response.Create(false, "", Utility.CODE_DATA_NOT_FOUND, data);
                        return new Converter().ApiResponseMessage(response, System.Net.HttpStatusCode.OK);
                    }
                }


            }
            catch (Exception ex)
            {
                string jsonData = JsonConvert.SerializeObject(passwordModel, Formatting.Indented);
               
                // Exceptions answer with CODE_EXCEPTION and the exception text.
                response = response.Create(false, ex.Message.ToString(), Utility.CODE_EXCEPTION, data);
                return new Converter().ApiResponseMessage(response, System.Net.HttpStatusCode.OK);
            }
        }

        /// <summary>
        /// Builds a token of the given length from 36 uppercase letters and digits, drawing one
        /// byte per attempt from the cryptographic random generator.
        /// </summary>
        private static string GenerateResetToken(int length)
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            char[] result = new char[length];
            byte[] buffer = new byte[1];
            using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
            {
                int i = 0;
                while (i < length)
                {
                    rng.GetBytes(buffer);
                    // Bytes 252 to 255 are discarded because 252 is 7 × 36. Keeping only 0 to 251
                    // gives each of the 36 characters exactly seven byte values, so none is
                    // favored. Example: byte 37 gives 37 % 36 = 1, so 'B'; byte 251 gives 35, so
                    // '9'. Byte 253 is dropped and another byte is drawn, which is why i advances
                    // only on accepted bytes.
                    if (buffer[0] < 252)
                    {
                        result[i++] = chars[buffer[0] % chars.Length];
                    }
                }
            }
            return new string(result);
        }

    }

}
