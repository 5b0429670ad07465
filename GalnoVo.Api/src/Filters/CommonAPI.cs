/*
 * These Web API action filters admit a request only when a token header passes a check by a
 * TokenRepository created on each call. Each filter starts with validate set to false. Only a
 * TokenStatusCode.Success answer sets it to true; a missing header, an empty value or a swallowed
 * exception leaves it false. On rejection the filter assigns context.Response, which stops the
 * action from running. TempSessionAuthorization can be switched off by configuration, while the
 * other two always check through ValidateBothToken.
 */
using System.Configuration;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http.Controllers;
using GalnoVo.Api.Models;
using Newtonsoft.Json;
using GalnoVo.Infrastructure.Repository;
using GalnoVo.Common.Model;
using System.Web.Http.Filters;

namespace GalnoVo.Api.Filters
{
    public class TempSessionAuthorization : System.Web.Http.Filters.ActionFilterAttribute
    {
        public override void OnActionExecuting(System.Web.Http.Controllers.HttpActionContext context)
        {
            bool validate = false;
            // Convert.ToBoolean returns false for a missing key, so leaving out
            // EnabledTokenSecurity turns the token check off. A value that is not "true" or
            // "false" throws FormatException here, outside the try block.
            bool applyFilter = Convert.ToBoolean(ConfigurationManager.AppSettings["EnabledTokenSecurity"]);
            try
            {
                if (applyFilter)
                {
                    // The key is compared with the exact string "Token", whereas the other filters
                    // lower-case the key first. If the header has several values, only the first
                    // one is checked.
                    if (context.Request.Headers.Any(x => x.Key == "Token"))
                    {
                        var headerValues = context.Request.Headers.GetValues("Token");
                        var token = headerValues.First();
                        if (!string.IsNullOrEmpty(token))
                        {
                            var actiontype = context.ActionDescriptor.ActionName;
                            TokenRepository secrepo = new TokenRepository();
                            // The temporary token check always runs. For the IsdCodes action a
                            // session token is accepted as well, and validate is never reset, so
                            // either success is enough.
                            if (secrepo.ValidateAuthenticaion(new ServiceAuthenticationRequest { Token = token, Type = (int)TokenType.TempToken }) == (int)TokenStatusCode.Success)
                            {
                                validate = true;
                            }
                            if (actiontype == "IsdCodes")
                            {
                                if (secrepo.ValidateAuthenticaion(new ServiceAuthenticationRequest { Token = token, Type = (int)TokenType.Session }) == (int)TokenStatusCode.Success)
                                {
                                    validate = true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    validate = true;
                }
            }
            catch (Exception e)
            {
            }
            // A rejection carries a ResponseMobileApi body with isSuccess false and status "401",
            // sent as HTTP 401.
            if (!validate)
            {
                ResponseMobileApi<object> response = new ResponseMobileApi<object>();
                response.Create(false, "Un authorized request.", HttpStatusCode.Unauthorized, new object());
                context.Response = context.Request.CreateResponse(HttpStatusCode.Unauthorized, response);
                base.OnActionExecuting(context);
            }
        }
    }

    /// <summary>
    /// Any casing of the header name matches because keys are lower-cased before comparing. The
    /// first value of the first matching header is the one checked.
    /// </summary>
    public class SessionAuthorization : System.Web.Http.Filters.ActionFilterAttribute
    {
        public override void OnActionExecuting(System.Web.Http.Controllers.HttpActionContext context)
        {
            bool validate = false;
            string token = string.Empty;
            try
            {
                if (context.Request.Headers.Any(x => x.Key.ToLower() == "token"))
                {
                    var headerValues = context.Request.Headers.Where(x => x.Key.ToLower() == "token").FirstOrDefault().Value;
                    var oToken = headerValues.FirstOrDefault();

                    if (!string.IsNullOrEmpty(oToken))
                    {
                        token = oToken;
                        if (!string.IsNullOrEmpty(token))
                        {
                            TokenRepository secrepo = new TokenRepository();
                            ServiceAuthenticationRequest request = new ServiceAuthenticationRequest();
                            request.Token = token;
                            // Type is set to Both, and the repository's ValidateBothToken decides
                            // which kinds of token it accepts.
                            request.Type = (int)TokenType.Both;
                            var result = secrepo.ValidateBothToken(request);
                            if (result == (int)TokenStatusCode.Success)
                            {
                                validate = true;
                            }

                        }//end request is not empty
                    }
                }
            }
            catch (Exception e)
            {
            }
            if (!validate)
            {
                ResponseMobileApi<object> response = new ResponseMobileApi<object>();
                response.Create(false, "Un authorized request", HttpStatusCode.Unauthorized, new object());
                context.Response = context.Request.CreateResponse<ResponseMobileApi<object>>(HttpStatusCode.Unauthorized, response);
                base.OnActionExecuting(context);
            }
        }
    }

    /// <summary>
    /// Runs the same header and token check as SessionAuthorization. A rejection is sent with HTTP
    /// 200, and the 401 appears only in the body's status field.
    /// </summary>
    public class CommonAuthorization : System.Web.Http.Filters.ActionFilterAttribute
    {
        public override void OnActionExecuting(System.Web.Http.Controllers.HttpActionContext context)
        {
            bool validate = false;
            string token = string.Empty;
            try
            {
                if (context.Request.Headers.Any(x => x.Key.ToLower() == "token"))
                {
                    var headerValues = context.Request.Headers.Where(x => x.Key.ToLower() == "token").FirstOrDefault().Value;
                    var oToken = headerValues.FirstOrDefault();


                    if (!string.IsNullOrEmpty(oToken))
                    {
                        token = oToken;
                        if (!string.IsNullOrEmpty(token))
                        {
                            TokenRepository secrepo = new TokenRepository();
                            ServiceAuthenticationRequest request = new ServiceAuthenticationRequest();
                            request.Token = token;
                            request.Type = (int)TokenType.Both;
                            var result = secrepo.ValidateBothToken(request);

                            if (result == (int)TokenStatusCode.Success)
                            {
                                validate = true;
                            }

                        }//end request is not empty
                    }
                }
            }
            catch (Exception e)
            {
            }
            // The body is the same as in the other filters, so clients that read only the body see
            // status "401" as in the other filters.
            if (!validate)
            {
                ResponseMobileApi<object> response = new ResponseMobileApi<object>();
                response.Create(false, "Un authorized request", HttpStatusCode.Unauthorized, new object());
                context.Response = context.Request.CreateResponse<ResponseMobileApi<object>>(HttpStatusCode.OK, response);
                base.OnActionExecuting(context);
            }
        }
    }


    public class ValidateAPIHeaderAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(HttpActionContext actionContext)
        {
        }
    }
}
