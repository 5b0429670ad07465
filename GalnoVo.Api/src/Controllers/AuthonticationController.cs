/*
 * Issues a temporary token to a mobile device through a POST to api/generatecode. The method first
 * checks that the request has a device token and an Android or iPhone device type, then asks the
 * injected token repository for a token and wraps the outcome in a Response<AuthModel>. Success,
 * bad input and caught exceptions are all returned with HTTP 200. Callers tell them apart by the
 * isSuccess flag and the status code text inside the body.
 */
using GalnoVo.Api.Models;
using GalnoVo.Common.Interface;
using GalnoVo.Common.Model;
using GalnoVo.Infrastructure.Repository;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using GalnoVo.Common.Utilities;
using GalnoVo.Api.CommonUtility;
using System.Security.Cryptography;
namespace GalnoVo.Api.Controllers
{
    /// <summary>
    /// The prefix joins the action's Route("generatecode") to give api/generatecode. This works
    /// only because WebApiConfig calls MapHttpAttributeRoutes.
    /// </summary>
    [RoutePrefix("api")]
    public class AuthonticationController : ApiController
    {
        /// <summary>
        /// Supplied through the constructor and never created here, so the dependency resolver must
        /// be able to build an ITokenRepository.
        /// </summary>
        private ITokenRepository _IToken;
        /// <summary>
        /// Holds the action result built by whichever branch runs. Every path through GenerateCode
        /// assigns it before the method returns.
        /// </summary>
        System.Web.Http.IHttpActionResult responseIHttpActionResult;

        public AuthonticationController(ITokenRepository _iToken)
        {
            this._IToken = _iToken;
        }

        [HttpPost]
        [ResponseType(typeof(Response<AuthModel>))]
        [Route("generatecode")]
        public System.Web.Http.IHttpActionResult GenerateCode(TempTokenRequest request)
        {
            // This empty instance is used only to call Create. Create returns a new Response, so
            // each branch reassigns res with the result.
            Response<AuthModel> res = new Response<AuthModel>();
            List<AuthModel> result = new List<AuthModel>();
            List<AuthModel> temp = new List<AuthModel>(); 
            try
            {
                // The success path needs all three conditions at once. Any request that fails one
                // of them drops to the chain below, which picks an error message by testing the
                // conditions in order.
                if (request != null && !string.IsNullOrEmpty(request.DeviceToken))
                {
                    if (request.DeviceType == Enums.DeviceTypes.Android || request.DeviceType == Enums.DeviceTypes.IPhone)
                    {


                        // The repository's answer counts as a token only when TokenValue is
                        // non-empty. An empty value leads to the CODE_DATA_NOT_FOUND reply.
                        TempTokenResponse objToken = _IToken.GenerateTempToken(request);
                        if (!string.IsNullOrEmpty(objToken.TokenValue))
                        {
                            string strAppKey = "APPKEY_PLACEHOLD";
                            string strAppIv = "APPIV_PLACEHOLDR";
                            // Combines the repository's token value and key pair with the app key
                            // and IV into one AuthModel. status is set to true so the client can
                            // see success inside the model itself.
                            temp.Add(new AuthModel() { status = true, AppKey = strAppKey, AppIv = strAppIv, TokenValue = objToken.TokenValue, PrivateKey = objToken.PrivateKey, PublicKey = objToken.PublicKey });
                            res = res.Create(true, Utility.MSG_AUTH_KEY, Utility.CODE_SUCCESS_RESPONSE, temp);
                            responseIHttpActionResult = new Converter().ApiResponseMessage<AuthModel>(res, HttpStatusCode.OK);
                        }
                        else
                        {
                            // A default AuthModel has status false and empty AppKey and AppIv,
                            // because its constructor sets them that way. That default is what a
                            // failed generation returns.
                            temp.Add(new AuthModel());
                            res = res.Create(false, Utility.MSG_KEY_NOT_GENERATED, Utility.CODE_DATA_NOT_FOUND, temp);
                            responseIHttpActionResult = new Converter().ApiResponseMessage<AuthModel>(res, HttpStatusCode.OK);
                        }
                        return responseIHttpActionResult;
                    }
                }
                // The null check comes first so the later branches can read request members
                // without dereferencing null.
                if(request==null)
                {
                    temp.Add(new AuthModel());
                    res = res.Create(false, Utility.MSG_INVALID_REQUEST, Utility.CODE_BAD_INPUT, temp);
                    responseIHttpActionResult = new Converter().ApiResponseMessage<AuthModel>(res, HttpStatusCode.OK);
                }
                else if(string.IsNullOrEmpty(request.DeviceToken))
                {
                    temp.Add(new AuthModel());
                    res = res.Create(false, Utility.MSG_DEVICE_TOKEN_EMPTY, Utility.CODE_BAD_INPUT, temp);
                    responseIHttpActionResult = new Converter().ApiResponseMessage<AuthModel>(res, HttpStatusCode.OK);
                }
                else if(request.DeviceType != Enums.DeviceTypes.Android || request.DeviceType != Enums.DeviceTypes.IPhone)
                {
                    temp.Add(new AuthModel());
                    res = res.Create(false, Utility.MSG_INVALID_DEVICE_TYPE, Utility.CODE_BAD_INPUT, temp);
                    responseIHttpActionResult = new Converter().ApiResponseMessage<AuthModel>(res, HttpStatusCode.OK);
                }
                else
                {
                    temp.Add(new AuthModel());
                    res = res.Create(false, Utility.MSG_DataNotFound, Utility.CODE_BAD_INPUT, temp);
                    responseIHttpActionResult = new Converter().ApiResponseMessage<AuthModel>(res, HttpStatusCode.OK);
                }

                
            }
            catch (Exception exc)
            {
                // Exceptions from the repository or the converter end here. The reply carries
                // CODE_EXCEPTION and a message that includes exc.Message, and it is still sent
                // with HTTP 200.
                temp.Add(new AuthModel());
                res = res.Create(false, "Exception Occured " + exc.Message, Utility.CODE_EXCEPTION, result);
                responseIHttpActionResult = new Converter().ApiResponseMessage<AuthModel>(res, HttpStatusCode.OK);
            }


            return responseIHttpActionResult;
        }
    }
}
