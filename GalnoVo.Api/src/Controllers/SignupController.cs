/*
 * Exposes HTTP POST endpoints for a multi-step user registration and for discovery queries. Each
 * action either maps its request into a SignUpModel or passes the request straight to the injected
 * ISignUpRepository. The repository result is wrapped in a Response<T> built by Create and turned
 * into an IHttpActionResult by Converter. The outcome is carried by Create's success flag and a
 * Utility code rather than by the HTTP status, which is OK on every path except the not-found
 * branch of DiscoverPostsV2. Every branch, including each catch, stores its reply in the shared
 * responseIHttpActionResult field before it is returned.
 */
using GalnoVo.Api.CommonUtility;
using GalnoVo.Api.Filters;
using GalnoVo.Api.Models;
using GalnoVo.Common.Model;
using GalnoVo.Common.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Web.Http;
using System.Web.Http.Description;
using System.Web.Script.Serialization;
using GalnoVo.Common.Interface;

namespace GalnoVo.Api.Controllers
{
    /// <summary>
    /// Every route below sits under this prefix, so the SignUp action is reached at api/signup and
    /// the web variant at api/SignUpFromWeb.
    /// </summary>
    [RoutePrefix("api")]
    public class SignupController : ApiController
    {
        /// <summary>
        /// Set once by the constructor; every storage lookup or write in this controller goes
        /// through this repository.
        /// </summary>
        private ISignUpRepository _ISignUpRepository;

        /// <summary>
        /// Holds the reply of the action being run; each action assigns it on every branch,
        /// including its catch, before returning it.
        /// </summary>
        private IHttpActionResult responseIHttpActionResult;

        #region Constructor
        /// <summary>
        /// Stores the repository without a null check; because every repository call sits inside an
        /// action's try, a null repository surfaces as a CODE_EXCEPTION reply rather than an
        /// unhandled error.
        /// </summary>
        public SignupController(ISignUpRepository ISignUpRepository)
        {
            // This assignment is the only write to the repository field, so the dependency cannot
            // change after construction.
            _ISignUpRepository = ISignUpRepository;
        }
        #endregion

        /// <summary>
        /// First registration step. An email already known to IsRegisteredMail is rejected before
        /// any insert; otherwise FirstStepSignUp runs and its result maps to success with a token,
        /// email-exists (CODE_BAD_INPUT, StatusCode 1), another failure (CODE_DATA_NOT_FOUND), or a
        /// null result (CODE_DATA_NOT_FOUND with UserId 0).
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response<boolResponse>))]
        [Route("signup")]
        [CommonAuthorization]
        public IHttpActionResult SignUp(APIFirstStepModel model)
        {
            // Used only by the catch block, which answers with this type and an empty list.
            Response<SignUpFirstStepResult> responseResults = new Response<SignUpFirstStepResult>();
            List<SignUpFirstStepResult> list = new List<SignUpFirstStepResult>();
            try
            {
                // The request is copied into the repository's model field by field; any
                // SignUpModel property not set here keeps its default value.
                SignUpModel signupmodel = new SignUpModel();
                signupmodel.UserId = model.UserId;
                signupmodel.EmailId = model.EmailId;
                signupmodel.Password = model.Password;
                signupmodel.DeviceType = model.DeviceType;
                signupmodel.DeviceToken = model.DeviceToken;
                signupmodel.SocialId = model.SocialId;
                signupmodel.RegistrationStep = model.RegistrationStep;
                // The request's lower-case loginType feeds LoginType, while the loginType in the
                // reply comes back from the repository result instead.
                signupmodel.LoginType = model.loginType;
                
                // The duplicate-email check runs first, so an already registered address never
                // reaches FirstStepSignUp and gets the CODE_OTHER_ISSUE reply built at the end of
                // this method.
                if (!_ISignUpRepository.IsRegisteredMail(signupmodel))
                {
                    // The result is examined in a fixed order: null first, then IsSuccess, then
                    // IsEmailExist, then any other failure.
                    SignUpFirstStepResult response = _ISignUpRepository.FirstStepSignUp(signupmodel);
                    if (response != null)
                    {
                        if (response.IsSuccess)
                        {
                            List<ResponseSignup> listr = new List<ResponseSignup>();
                            Response<ResponseSignup> objn = new Response<ResponseSignup>();
                            // The success item is the only one in this action that carries
                            // TokenValue. RegistrationStep is echoed from the request, while
                            // UserId, loginType and UserType come from the repository.
                            listr.Add(new ResponseSignup
                        {
                            status = true,
                            TokenValue = response.TokenValue,
                            loginType = response.loginType,
                            RegistrationStep=  model.RegistrationStep,
                            UserId = response.UserId,
                            UserType = response.UserType
                        });
                            // Create receives the success flag, the message text, the Utility code
                            // and the item list. The final string argument is empty in every
                            // Create call in this controller.
                            objn = objn.Create(true, Utility.MSG_SIGN_UP, Utility.CODE_SUCCESS_RESPONSE, listr, "");
                            responseIHttpActionResult = new Converter().ApiResponseMessage(objn, HttpStatusCode.OK);
                        }
                        else
                        {
                            // Reached only when IsSuccess is false. The repository's IsEmailExist
                            // flag yields a bad-input reply marked with StatusCode 1, which
                            // differs from the pre-check rejection that uses CODE_OTHER_ISSUE.
                            if (response.IsEmailExist)
                            {

                                List<ResponseSignup> listr = new List<ResponseSignup>();
                                Response<ResponseSignup> objn = new Response<ResponseSignup>();
                                listr.Add(new ResponseSignup
                            {
                                status = false,
                                loginType = response.loginType,
                                RegistrationStep = model.RegistrationStep,
                                UserType = response.UserType,
                                UserId = response.UserId,
                                StatusCode = 1
                            });
                                objn = objn.Create(false, Utility.MSG_Clnt_Inv_Email, Utility.CODE_BAD_INPUT, listr, "");
                                responseIHttpActionResult = new Converter().ApiResponseMessage(objn, HttpStatusCode.OK);

                            }
                            else
                            {
                                // Inside this else, IsSuccess is already known to be false, so
                                // every failure that is not IsEmailExist lands here with
                                // CODE_DATA_NOT_FOUND and the repository's UserId.
                                if (!response.IsSuccess)
                                {
                                    List<ResponseSignup> listr = new List<ResponseSignup>();
                                    Response<ResponseSignup> objn = new Response<ResponseSignup>();
                                    listr.Add(new ResponseSignup
                                    {
                                        status = false,
                                        RegistrationStep = model.RegistrationStep,
                                        UserId = response.UserId
                                    });
                                    objn = objn.Create(false, Utility.MSG_DataNotFound, Utility.CODE_DATA_NOT_FOUND, listr, "");
                                    responseIHttpActionResult = new Converter().ApiResponseMessage(objn, HttpStatusCode.OK);
                                }
                            }
                        }
                    }
                    else
                    {
                        // A null repository result is answered with a boolResponse item rather
                        // than a ResponseSignup, and its UserId is fixed at 0.
                        List<boolResponse> listr = new List<boolResponse>();
                        Response<boolResponse> objn = new Response<boolResponse>();
                        listr.Add(new boolResponse
                    {
                        status = false,
                        RegistrationStep = model.RegistrationStep,
                        UserId = 0
                    });
                        objn = objn.Create(false, Utility.MSG_DataNotFound, Utility.CODE_DATA_NOT_FOUND, listr, "");
                        responseIHttpActionResult = new Converter().ApiResponseMessage(objn, HttpStatusCode.OK);
                    }
                }
                else
                {
                    // Pre-check rejection: loginType, UserId and UserType are all zeroed, and the
                    // message is a literal rather than a Utility constant.
                    List<ResponseSignup> listr = new List<ResponseSignup>();
                    Response<ResponseSignup> objn = new Response<ResponseSignup>();
                    listr.Add(new ResponseSignup
                    {
                        status = false,
                        loginType = 0,
                        RegistrationStep = model.RegistrationStep,
                        UserId = 0,
                        UserType = 0
                    });
                    objn = objn.Create(false, "This email is already registered with GalnoVo.", Utility.CODE_OTHER_ISSUE, listr, "");
                    responseIHttpActionResult = new Converter().ApiResponseMessage(objn, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                // The exception's message text is sent to the client as the reply message,
                // alongside CODE_EXCEPTION and an empty item list.
                responseResults = responseResults.Create(false, ex.Message.ToString(), Utility.CODE_EXCEPTION, list, "");
                responseIHttpActionResult = new Converter().ApiResponseMessage(responseResults, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }
        

        /// <summary>
        /// Web registration, with no CommonAuthorization filter. It checks for a duplicate email
        /// and then calls the repository's SignUpFromWeb with the web model. The reply's status is
        /// an int: 1 on success and 0 on failure.
        /// </summary>
        [HttpPost]
        [Route("SignUpFromWeb")]
        [ResponseType(typeof(Response<SignUpFromWebResponse>))]
        public IHttpActionResult SignUpFromWeb(SignUpModelWeb model)
        {
            try
            {
                // Only Password, EmailId and isProfessional are copied into webModel. The UserId,
                // device, social and step values passed on to signUpModel below are therefore
                // SignUpModelWeb's defaults, not request values.
                SignUpModelWeb webModel = new SignUpModelWeb();
                webModel.Password = model.Password;
                webModel.EmailId = model.EmailId;
                webModel.isProfessional = model.isProfessional;
                SignUpModel signUpModel = new SignUpModel();
                signUpModel.UserId = webModel.UserId;
                signUpModel.EmailId = webModel.EmailId;
                signUpModel.Password = webModel.Password;
                signUpModel.DeviceType = webModel.DeviceType;
                signUpModel.DeviceToken = webModel.DeviceToken;
                signUpModel.SocialId = webModel.SocialId;
                signUpModel.RegistrationStep = webModel.RegistrationStep;

                // The duplicate check receives signUpModel, whose only request-derived fields are
                // EmailId and Password.
                if (!_ISignUpRepository.IsRegisteredMail(signUpModel))
                { 
                    // This result is not tested for null. A null result throws at IsSuccess and is
                    // answered through the catch as CODE_EXCEPTION.
                    SignUpFirstStepResult response = _ISignUpRepository.SignUpFromWeb(webModel);
                    if (response.IsSuccess)
                    {
                        List<SignUpFromWebResponse> list = new List<SignUpFromWebResponse>();
                        Response<SignUpFromWebResponse> obj = new Response<SignUpFromWebResponse>();
                        list.Add(new SignUpFromWebResponse
                    {
                        status = 1,
                        TokenValue = response.TokenValue,
                        loginType = response.loginType,
                        UserId = response.UserId
                    });
                        // Success echoes the repository's TokenValue, loginType and UserId with
                        // MSG_SIGN_UP, the same message used by the SignUp action.
                        obj = obj.Create(true, Utility.MSG_SIGN_UP, Utility.CODE_SUCCESS_RESPONSE, list, "");
                        responseIHttpActionResult = new Converter().ApiResponseMessage(obj, HttpStatusCode.OK);
                    }
                    else
                    {
                        // A failure carries only status 0 and the repository's UserId, with
                        // CODE_DATA_NOT_FOUND.
                        List<SignUpFromWebResponse> listr = new List<SignUpFromWebResponse>();
                        Response<SignUpFromWebResponse> objn = new Response<SignUpFromWebResponse>();
                        listr.Add(new SignUpFromWebResponse
                    {
                        status = 0,
                        UserId = response.UserId
                    });
                        objn = objn.Create(false, Utility.MSG_DataNotFound, Utility.CODE_DATA_NOT_FOUND, listr, "");
                        responseIHttpActionResult = new Converter().ApiResponseMessage(objn, HttpStatusCode.OK);
                    }
                }
                else
                {
                    // The duplicate-email reply reuses ResponseSignup, so its status is the bool
                    // false rather than the int 0 used by the other branches of this action. It
                    // also omits RegistrationStep.
                    List<ResponseSignup> listr = new List<ResponseSignup>();
                    Response<ResponseSignup> objn = new Response<ResponseSignup>();
                    listr.Add(new ResponseSignup
                    {
                        status = false,
                        loginType = 0,
                        UserId = 0,
                        UserType = 0
                    });
                    objn = objn.Create(false, "This email is already registered with GalnoVo.", Utility.CODE_OTHER_ISSUE, listr, "");
                    responseIHttpActionResult = new Converter().ApiResponseMessage(objn, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                // The exception reply holds an empty list of SignUpFromWebResponse and the
                // exception's message.
                Response<SignUpFromWebResponse> objn = new Response<SignUpFromWebResponse>();
                objn = objn.Create(false, ex.Message.ToString(), Utility.CODE_EXCEPTION, new List<SignUpFromWebResponse>(), "");
                responseIHttpActionResult = new Converter().ApiResponseMessage(objn, HttpStatusCode.OK);
            }

            return responseIHttpActionResult;
        }

        /// <summary>
        /// Returns a success reply built entirely from literal values, without calling the
        /// repository.
        /// </summary>
        [HttpPost]
        [Route("TestSignup")]
        [ResponseType(typeof(Response<SignUpFromWebResponse>))]
        public IHttpActionResult TestSignup([FromUri] string emailId ="", string password = "", bool isProfessional = false)
        {
            try
            {
                List<SignUpFromWebResponse> list = new List<SignUpFromWebResponse>();
                Response<SignUpFromWebResponse> obj = new Response<SignUpFromWebResponse>();
                list.Add(new SignUpFromWebResponse
                {
                    status = 1,
                    TokenValue = "test",
                    loginType = 12,
                    UserId = 232,
                    password = "frsda"
                });
                // Uses the same message and code as a real web sign-up success.
                obj = obj.Create(true, Utility.MSG_SIGN_UP, Utility.CODE_SUCCESS_RESPONSE, list, "");
                responseIHttpActionResult = new Converter().ApiResponseMessage(obj, HttpStatusCode.OK);

            }
            catch (Exception ex)
            {
                Response<SignUpFromWebResponse> objn = new Response<SignUpFromWebResponse>();
                objn = objn.Create(false, ex.Message.ToString(), Utility.CODE_EXCEPTION, new List<SignUpFromWebResponse>(), "");
                responseIHttpActionResult = new Converter().ApiResponseMessage(objn, HttpStatusCode.OK);
            }

            return responseIHttpActionResult;
        }


        /// <summary>
        /// Second registration step. Profile and location fields go to SignUpAccountSetupUpdated.
        /// The reply distinguishes success, an identification mismatch (CODE_BAD_INPUT) and other
        /// failures (CODE_DATA_NOT_FOUND). Items built from a non-null result report its
        /// IsProfessional flag.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response<ResponseAccountSetup>))]
        [Route("accountsetup")]
        [CommonAuthorization]
        public IHttpActionResult AccountSetup(APIAccountStepModel model)
        {
            // Only the catch block uses this response and its empty list.
            Response<SignUpFirstStepResult> responseResults = new Response<SignUpFirstStepResult>();
            List<SignUpFirstStepResult> list = new List<SignUpFirstStepResult>();

            try
            {
                SignUpModel signupmodel = new SignUpModel();
                signupmodel.UserId = model.UserId;
                // UserId identifies the account this step updates; the remaining fields are copied
                // unchanged from the request.
                signupmodel.ProfileImage = model.ProfileImage;
                signupmodel.IdentificationNo = model.IdentificationNo;
                signupmodel.SocialEmailId = model.SocialEmailId;
                signupmodel.FirstName = model.FirstName;
                signupmodel.LastName = model.LastName;
                // UserName joins the first and last names with one space. For example, "Ann" and
                // "Lee" give "Ann Lee". A null LastName concatenates as empty, giving "Ann " with
                // a trailing space.
                signupmodel.UserName = model.FirstName + " " + model.LastName;
                signupmodel.PhoneNumber = model.PhoneNumber;
                signupmodel.City = model.City;
                signupmodel.State = model.State;
                signupmodel.Country = model.Country;
                signupmodel.ZipCode = model.ZipCode;
                signupmodel.isFacebookFriend = model.isFacebookFriend;
                signupmodel.RegistrationStep = model.RegistrationStep;
                signupmodel.FacebookFriends = model.FacebookFriends;

                // Branches are tested in order. A result with IsSuccess true is reported as
                // success whatever IsIdentificationMatch holds. Only a failed result with
                // IsIdentificationMatch false gets the mismatch message.
                SignUpFirstStepResult response = _ISignUpRepository.SignUpAccountSetupUpdated(signupmodel);
                if (response != null)
                {
                    if (response.IsSuccess)
                    {
                        List<ResponseAccountSetup> listr = new List<ResponseAccountSetup>();
                        Response<ResponseAccountSetup> objn = new Response<ResponseAccountSetup>();
                        listr.Add(new ResponseAccountSetup
                    {
                        status = true,
                        RegistrationStep = model.RegistrationStep,
                        UserId = response.UserId,
                        IsProfessional = response.IsProfessional
                    });
                        // The success item echoes RegistrationStep from the request and takes
                        // UserId and IsProfessional from the repository.
                        objn = objn.Create(true, Utility.MSG_ACCOUNT_SETUP, Utility.CODE_SUCCESS_RESPONSE, listr, "");
                        responseIHttpActionResult = new Converter().ApiResponseMessage(objn, HttpStatusCode.OK);
                    }
                    else if (!response.IsIdentificationMatch)
                    {
                        List<ResponseAccountSetup> listr = new List<ResponseAccountSetup>();
                        Response<ResponseAccountSetup> objn = new Response<ResponseAccountSetup>();
                        listr.Add(new ResponseAccountSetup
                        {
                            status = false,
                            RegistrationStep = model.RegistrationStep,
                            UserId = response.UserId,
                            IsProfessional = response.IsProfessional
                        });
                        // The mismatch reply still carries the repository's UserId and
                        // IsProfessional, so the client can keep its step state.
                        objn = objn.Create(false, Utility.MSG_Identification_NotMatch, Utility.CODE_BAD_INPUT, listr, "");
                        responseIHttpActionResult = new Converter().ApiResponseMessage(objn, HttpStatusCode.OK);
                    }
                    else if (!response.IsSuccess)
                    {
                        List<ResponseAccountSetup> listr = new List<ResponseAccountSetup>();
                        Response<ResponseAccountSetup> objn = new Response<ResponseAccountSetup>();
                        listr.Add(new ResponseAccountSetup
                    {
                        status = false,
                        RegistrationStep = model.RegistrationStep,
                        UserId = response.UserId,
                        IsProfessional = response.IsProfessional
                    });
                        objn = objn.Create(false, Utility.MSG_DataNotFound, Utility.CODE_DATA_NOT_FOUND, listr, "");
                        responseIHttpActionResult = new Converter().ApiResponseMessage(objn, HttpStatusCode.OK);
                    }
                }
                else
                {
                    // A null result gives UserId 0 and leaves IsProfessional at its default value.
                    List<ResponseAccountSetup> listr = new List<ResponseAccountSetup>();
                    Response<ResponseAccountSetup> objn = new Response<ResponseAccountSetup>();
                    listr.Add(new ResponseAccountSetup
                    {
                        status = false,
                        RegistrationStep = model.RegistrationStep,
                        UserId = 0
                    });
                    objn = objn.Create(false, Utility.MSG_DataNotFound, Utility.CODE_DATA_NOT_FOUND, listr, "");
                    responseIHttpActionResult = new Converter().ApiResponseMessage(objn, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                responseResults = responseResults.Create(false, ex.Message.ToString(), Utility.CODE_EXCEPTION, list, "");
                responseIHttpActionResult = new Converter().ApiResponseMessage(responseResults, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        /// <summary>
        /// Third registration step. It sends the health rating, interests, specialities, website,
        /// philosophy, bio, education and the optional category, department and invite lists to
        /// SignUpCompleteProfileSetup. Every branch except the catch replies with one boolResponse
        /// item.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response<boolResponse>))]
        [Route("completeprofile")]
        [CommonAuthorization]
        public IHttpActionResult CompleteProfile(APICompleteProfileModel model)
        {
            Response<SignUpFirstStepResult> responseResults = new Response<SignUpFirstStepResult>();
            List<SignUpFirstStepResult> list = new List<SignUpFirstStepResult>();

            try
            {
                SignUpModel signupmodel = new SignUpModel();
                signupmodel.UserId = model.UserId;
                signupmodel.HelthRate = model.HelthRate;
                signupmodel.OtherInterests = model.OtherInterests;
                signupmodel.Speciality = model.Speciality;
                signupmodel.OtherSpeciality = model.OtherSpeciality;
                signupmodel.Website = model.Website;
                signupmodel.Philosophy = model.Philosophy;
                signupmodel.Bio = model.Bio;
                signupmodel.Education = model.Education;
                signupmodel.RegistrationStep = model.RegistrationStep;
                // Each list is copied only when it has at least one entry, so an empty list leaves
                // the SignUpModel property at its default. A null list throws at Count, and the
                // request is answered through the catch as CODE_EXCEPTION.
                if (model.Category.Count > 0)
                {
                    signupmodel.UserCategory = model.Category;
                }
                if (model.Department.Count > 0)
                {
                    signupmodel.UserDepartment = model.Department;
                }
                if(model.ProfessionalInvite.Count > 0)
                {
                    signupmodel.InviteEmail = model.ProfessionalInvite;
                }
                signupmodel.RegistrationStep = model.RegistrationStep;
                // Success and failure differ only in status, message and code; both carry the
                // repository's UserId.
                SignUpFirstStepResult response = _ISignUpRepository.SignUpCompleteProfileSetup(signupmodel);
                if (response != null)
                {
                    if (response.IsSuccess)
                    {
                        List<boolResponse> listr = new List<boolResponse>();
                        Response<boolResponse> objn = new Response<boolResponse>();
                        listr.Add(new boolResponse
                    {
                        status = true,
                        RegistrationStep = model.RegistrationStep,
                        UserId = response.UserId
                    });
                        // Success reuses MSG_ACCOUNT_SETUP, the same message returned by the
                        // account-setup step.
                        objn = objn.Create(true, Utility.MSG_ACCOUNT_SETUP, Utility.CODE_SUCCESS_RESPONSE, listr, "");
                        responseIHttpActionResult = new Converter().ApiResponseMessage(objn, HttpStatusCode.OK);
                    }
                    else
                    {
                        if (!response.IsSuccess)
                        {
                            List<boolResponse> listr = new List<boolResponse>();
                            Response<boolResponse> objn = new Response<boolResponse>();
                            listr.Add(new boolResponse
                        {
                            status = false,
                            RegistrationStep = model.RegistrationStep,
                            UserId = response.UserId
                        });
                            objn = objn.Create(false, Utility.MSG_DataNotFound, Utility.CODE_DATA_NOT_FOUND, listr, "");
                            responseIHttpActionResult = new Converter().ApiResponseMessage(objn, HttpStatusCode.OK);
                        }
                    }
                }
                else
                {
                    // A null result is reported like a failure but with UserId fixed at 0.
                    List<boolResponse> listr = new List<boolResponse>();
                    Response<boolResponse> objn = new Response<boolResponse>();
                    listr.Add(new boolResponse
                {
                    status = false,
                    RegistrationStep = model.RegistrationStep,
                    UserId = 0
                });
                    objn = objn.Create(false, Utility.MSG_DataNotFound, Utility.CODE_DATA_NOT_FOUND, listr, "");
                    responseIHttpActionResult = new Converter().ApiResponseMessage(objn, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                // The exception reply uses the SignUpFirstStepResult item type with an empty list,
                // not boolResponse.
                responseResults = responseResults.Create(false, ex.Message.ToString(), Utility.CODE_EXCEPTION, list, "");
                responseIHttpActionResult = new Converter().ApiResponseMessage(responseResults, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        /// <summary>
        /// Last registration step. It sends location, optional interests and optional invite emails
        /// to SignUpFinalStepSetup. A failed result gives CODE_DATA_NOT_FOUND with the repository's
        /// UserId, and a null result gives the same code with UserId 0.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response<boolResponse>))]
        [Route("finalstep")]
        [CommonAuthorization]
        public IHttpActionResult FinalStep(APIFinalStepModel model)
        {
            Response<SignUpFirstStepResult> responseResults = new Response<SignUpFirstStepResult>();
            List<SignUpFirstStepResult> list = new List<SignUpFirstStepResult>();
            try
            {
                SignUpModel signupmodel = new SignUpModel();
                signupmodel.UserId = model.UserId;
                signupmodel.City = model.City;
                signupmodel.State = model.State;
                signupmodel.Country = model.Country;
                signupmodel.ZipCode = model.ZipCode;
                signupmodel.RegistrationStep = model.RegistrationStep;
                
                // Same rule as in CompleteProfile: an empty Intrest or ProfessionalInvite list is
                // not copied, and a null one throws into the catch.
                if(model.Intrest.Count > 0)
                {
                    signupmodel.UserIntrest = model.Intrest;
                }
                if (model.ProfessionalInvite.Count > 0)
                {
                    signupmodel.InviteEmail = model.ProfessionalInvite;
                }
                signupmodel.RegistrationStep = model.RegistrationStep;
                // Only UserId, location, step, interests and invite emails are set here; every
                // other SignUpModel property keeps its default value.
                SignUpFirstStepResult response = _ISignUpRepository.SignUpFinalStepSetup(signupmodel);
                if (response != null)
                {
                    if (response.IsSuccess)
                    {
                        List<boolResponse> listr = new List<boolResponse>();
                        Response<boolResponse> objn = new Response<boolResponse>();
                        listr.Add(new boolResponse
                    {
                        status = true,
                        RegistrationStep = model.RegistrationStep,
                        UserId = response.UserId
                    });
                        // Success reuses MSG_ACCOUNT_SETUP and CODE_SUCCESS_RESPONSE, so clients
                        // tell this step's reply apart only by the route they called.
                        objn = objn.Create(true, Utility.MSG_ACCOUNT_SETUP, Utility.CODE_SUCCESS_RESPONSE, listr, "");
                        responseIHttpActionResult = new Converter().ApiResponseMessage(objn, HttpStatusCode.OK);
                    }
                    else
                    {
                        if (!response.IsSuccess)
                        {
                            List<boolResponse> listr = new List<boolResponse>();
                            Response<boolResponse> objn = new Response<boolResponse>();
                            listr.Add(new boolResponse
                        {
                            status = false,
                            RegistrationStep = model.RegistrationStep,
                            UserId = response.UserId
                        });
                            objn = objn.Create(false, Utility.MSG_DataNotFound, Utility.CODE_DATA_NOT_FOUND, listr, "");
                            responseIHttpActionResult = new Converter().ApiResponseMessage(objn, HttpStatusCode.OK);
                        }
                    }
                }
                else
                {
                    List<boolResponse> listr = new List<boolResponse>();
                    Response<boolResponse> objn = new Response<boolResponse>();
                    listr.Add(new boolResponse
                {
                    status = false,
                    RegistrationStep = model.RegistrationStep,
                    UserId = 0
                });
                    objn = objn.Create(false, Utility.MSG_DataNotFound, Utility.CODE_DATA_NOT_FOUND, listr, "");
                    responseIHttpActionResult = new Converter().ApiResponseMessage(objn, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                // Exceptions reply with the exception message, CODE_EXCEPTION and an empty list.
                responseResults = responseResults.Create(false, ex.Message.ToString(), Utility.CODE_EXCEPTION, list, "");
                responseIHttpActionResult = new Converter().ApiResponseMessage(responseResults, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        /// <summary>
        /// Looks up users through DiscoverUsersList. A non-empty list is success and an empty one
        /// is CODE_DATA_NOT_FOUND. A null list throws at Count and is answered as CODE_EXCEPTION.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response<ResponseDiscoverUserList>))]
        [Route("discoverUsersList")]
        [CommonAuthorization]
        public IHttpActionResult discoverUsersList(RequestDiscoverUsers model)
        {
            Response<ResponseDiscoverUserList> objResponse = new Response<ResponseDiscoverUserList>();
            try
            {
                // The request is serialized to JSON and appended, with a UTC timestamp, to a file
                // on the server; File.AppendText creates the file if it is absent. The empty catch
                // swallows any I/O or serialization failure, so logging cannot stop the lookup.
                try
                {
                    using (StreamWriter writer = File.AppendText("C:\\log.txt"))
                    {
                        JavaScriptSerializer serializer = new JavaScriptSerializer();
                        string json = serializer.Serialize(model);
                        // Each call adds one line holding the marker, the timestamp in the current
                        // culture's default format, and the JSON, with no separator between the
                        // timestamp and the JSON.
                        writer.WriteLine("==> Log at: " + DateTime.UtcNow.ToString() + json);
                    }
                }
                catch (Exception)
                {
                }
                List<ResponseDiscoverUserList> getUsersListResponse = _ISignUpRepository.DiscoverUsersList(model);
                if (getUsersListResponse.Count > 0)
                {
                    // The whole repository list is returned as the items, in the order the
                    // repository gave it.
                    objResponse = objResponse.Create(true, Utility.MSG_DATA_SAVED, Utility.CODE_SUCCESS_RESPONSE, getUsersListResponse, "");
                    responseIHttpActionResult = new Converter().ApiResponseMessage(objResponse, HttpStatusCode.OK);
                }
                else
                {
                    objResponse = objResponse.Create(false, Utility.MSG_DATA_NOT_SAVED, Utility.CODE_DATA_NOT_FOUND, new List<ResponseDiscoverUserList>(), "");
                    responseIHttpActionResult = new Converter().ApiResponseMessage(objResponse, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                objResponse = objResponse.Create(false, ex.Message, Utility.CODE_EXCEPTION, new List<ResponseDiscoverUserList>(), "");
                responseIHttpActionResult = new Converter().ApiResponseMessage(objResponse, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        /// <summary>
        /// Follows the same pattern as discoverUsersList but without the file log: success depends
        /// on DiscoverPostUsersList returning at least one entry, and a null list throws into the
        /// catch.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response<ResponseDiscoverPost>))]
        [Route("DiscoverPosts")]
        [CommonAuthorization]
        public IHttpActionResult DiscoverSearchPostUsersList(RequestDiscoverPostNew model)
        {
            Response<ResponseDiscoverPost> objResponse = new Response<ResponseDiscoverPost>();
            try
            {
                List<ResponseDiscoverPost> getUsersListResponse = _ISignUpRepository.DiscoverPostUsersList(model);
                if (getUsersListResponse.Count > 0)
                {
                    // The repository list is passed through unchanged as the reply items.
                    objResponse = objResponse.Create(true, Utility.MSG_DATA_SAVED, Utility.CODE_SUCCESS_RESPONSE,getUsersListResponse, "");
                    responseIHttpActionResult = new Converter().ApiResponseMessage(objResponse, HttpStatusCode.OK);
                }
                else
                {
                    objResponse = objResponse.Create(false, Utility.MSG_DATA_NOT_SAVED, Utility.CODE_DATA_NOT_FOUND, new List<ResponseDiscoverPost>(), "");
                    responseIHttpActionResult = new Converter().ApiResponseMessage(objResponse, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                objResponse = objResponse.Create(false, ex.Message, Utility.CODE_EXCEPTION, new List<ResponseDiscoverPost>(), "");
                responseIHttpActionResult = new Converter().ApiResponseMessage(objResponse, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }
        /// <summary>
        /// Returns one RootEventObject wrapped in a single-item list. For a miss it answers with
        /// HTTP 404, and it returns from inside each branch, so the final return is reached only
        /// after an exception.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response<RootEventObject>))]
        [Route("DiscoverPostsV2")]
        [CommonAuthorization]
        public IHttpActionResult DiscoverSearchPostUsersListV2(RequestDiscoverPostNew model)
        {
            // The request is logged before the try, so it is recorded even when the lookup later
            // fails; an exception thrown by this log call itself is not caught here.
            ExtensionMethods.ErrorLog("DiscoverSearchPostUsersListV2 Request", "SignupController.cs", "DiscoverSearchPostUsersListV2", model);
            Response<RootEventObject> objResponse = new Response<RootEventObject>();
            List<RootEventObject> lstrootEvtObj = new List<RootEventObject>();
            try
            {
                RootEventObject getUsersListResponse = _ISignUpRepository.DiscoverPostUsersListV2(model);
                // A positive userId marks a found result, so a userId of 0 or below counts as not
                // found. A null result throws at this test and goes to the catch.
                if (getUsersListResponse.userId > 0)
                {
                    lstrootEvtObj.Add(getUsersListResponse);
                    objResponse = objResponse.Create(true, Utility.MSG_POST_RECEIVED, Utility.CODE_SUCCESS_RESPONSE, lstrootEvtObj, "");
                    responseIHttpActionResult = new Converter().ApiResponseMessage(objResponse, HttpStatusCode.OK);
                    return responseIHttpActionResult;
                }
                else
                {
                    // A miss is reported with CODE_EXCEPTION, HTTP 404 and an empty list.
                    objResponse = objResponse.Create(false, Utility.MSG_POST_NOT_RECEIVED, Utility.CODE_EXCEPTION, lstrootEvtObj, "");
                    responseIHttpActionResult = new Converter().ApiResponseMessage(objResponse, HttpStatusCode.NotFound);
                    return responseIHttpActionResult;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged together with the request before the reply is built, and
                // unlike a miss they are answered with HTTP 200.
                ExtensionMethods.ErrorLog(ex.Message.ToString(), "SignupController.cs", "DiscoverSearchPostUsersListV2", model);
                objResponse = objResponse.Create(false, ex.Message.ToString(), Utility.CODE_EXCEPTION, lstrootEvtObj, "");
                responseIHttpActionResult = new Converter().ApiResponseMessage(objResponse, HttpStatusCode.OK);                
            }
            return responseIHttpActionResult;
        }
    }
}
