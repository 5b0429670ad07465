/*
 * Serves the three sign-up steps, account setup, getting started and final step, as authorized
 * POST endpoints that each call one method of the injected sign-up repository. Every action
 * returns a Response envelope holding a list that contains the single repository result on success
 * and stays empty otherwise. AccountSetupV1 alone runs a local check on first name and zip code
 * before touching the repository, and it also distinguishes an identification mismatch reported by
 * the repository from a generic failure. Exceptions are caught in each action and reported with
 * the exception code.
 */
using GalnoVo.Api.CommonUtility;
using GalnoVo.Api.Filters;
using GalnoVo.Api.Models;
using GalnoVo.Common.Interface;
using GalnoVo.Common.Model;
using GalnoVo.Common.Phase2.Model;
using GalnoVo.Common.Utilities;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;

namespace GalnoVo.Api.Controllers
{
    [RoutePrefix("api")]
    public class SignUpV1Controller : ApiController
    {
        #region Member declarations
        private readonly ISignUpV1Repository _ISignUpV1Repository;
        IHttpActionResult responseIHttpActionResult;
        #endregion

        #region constructor
        public SignUpV1Controller(ISignUpV1Repository ISignUpV1Repository)
        {
            _ISignUpV1Repository = ISignUpV1Repository;
        }
        #endregion

        [HttpPost]
        [ResponseType(typeof(Response<List<SignUpV1Result>>))]
        [Route("AccountSetupV1")]
        [CommonAuthorization]
        public Response<SignUpV1Result> AccountSetupV1(AccountSetUpModelV2 model)
        {
            #region variables
            Response<SignUpV1Result> response = new Response<SignUpV1Result>();
            // Starts empty and receives the repository result only on success, so failure
            // envelopes carry an empty list.
            List<SignUpV1Result> Idetitylist = new List<SignUpV1Result>();
            #endregion
            try
            {
                // Validation runs before the repository call; if it fails, the repository is never
                // contacted and the validation text becomes the response message.
                Tuple<bool, string> isValid = IsModelValidate(model);
                 if (isValid.Item1)
                 {
                     SignUpV1Result res = _ISignUpV1Repository.AccountSetup(model);
                                        
                     // Both a non-null result and its IsSuccess flag are required; a null result
                     // falls through to the later branches.
                     if (res != null && res.IsSuccess == true)
                     {
                        Idetitylist.Add(res);
                        response = response.Create(true, Utility.MSG_DATA_SAVED, Utility.CODE_SUCCESS_RESPONSE, Idetitylist, "");

                     }
                     else if (!string.IsNullOrEmpty(model.IdentificationNo) && res != null && !res.IsIdentificationMatch)
                     {
                        // Reached only when the caller supplied an identification number and the
                        // repository reports it did not match; the repository's own message is
                        // returned instead of the generic not-saved text.
                        response = response.Create(false, res.Message, Utility.CODE_DATA_NOT_FOUND, Idetitylist, "");
                     }
                     else
                     {
                        // Covers a null result, and any failed result not explained by an
                        // identification mismatch.
                        response = response.Create(false, Utility.MSG_DATA_NOT_SAVED, Utility.CODE_DATA_NOT_FOUND, Idetitylist, "");
                     }
                 }
                 else
                 {
                     // The message lists the missing fields, as built by IsModelValidate.
                     response = response.Create(false, isValid.Item2, Utility.CODE_DATA_NOT_FOUND, Idetitylist, "");

                 }
            }
            catch (Exception ex)
            {
                response.Create(false, ex.Message, Utility.CODE_EXCEPTION, Idetitylist, "");
            }
            return response;
        }

        [HttpPost]
        [ResponseType(typeof(Response<List<SignUpV1Result>>))]
        [Route("GetStartedV1")]
        [CommonAuthorization]
        public Response<SignUpV1Result> GetStartedV1(GettingStarted model)
        {
            #region variables
            Response<SignUpV1Result> response = new Response<SignUpV1Result>();
            List<SignUpV1Result> Idetitylist = new List<SignUpV1Result>();
            #endregion
            try
            {
                // Unlike account setup, no local validation is done here; the model goes straight
                // to the repository, which alone decides success.
                SignUpV1Result res = _ISignUpV1Repository.GettingStarted(model);
                if (res != null && res.IsSuccess)
                {
                    Idetitylist.Add(res);
                    response = response.Create(true, Utility.MSG_DATA_SAVED, Utility.CODE_SUCCESS_RESPONSE, Idetitylist, "");
                }
                else
                {
                    response = response.Create(false, Utility.MSG_DATA_NOT_SAVED, Utility.CODE_DATA_NOT_FOUND, Idetitylist, "");
                }
            }
            catch (Exception ex)
            {
                response.Create(false, ex.Message, Utility.CODE_EXCEPTION, Idetitylist, "");
            }
            return response;
        }

        [HttpPost]
        [ResponseType(typeof(Response<List<SignUpV1Result>>))]
        [Route("FinalStepV1")]
        [CommonAuthorization]
        public Response<SignUpV1Result> FinalStepV1(FinalSetup model)
        {
            #region variables
            Response<SignUpV1Result> response = new Response<SignUpV1Result>();
            List<SignUpV1Result> Idetitylist = new List<SignUpV1Result>();
            #endregion
            try
            {
                // Same flow as GetStartedV1: a non-null successful result is wrapped in a one-item
                // list, anything else gives the not-saved response.
                SignUpV1Result res = _ISignUpV1Repository.FinalStep(model);
                if (res != null && res.IsSuccess)
                {
                    Idetitylist.Add(res);
                    response = response.Create(true, Utility.MSG_DATA_SAVED, Utility.CODE_SUCCESS_RESPONSE, Idetitylist, "");
                }
                else
                {
                    response = response.Create(false, Utility.MSG_DATA_NOT_SAVED, Utility.CODE_DATA_NOT_FOUND, Idetitylist, "");
                }
            }
            catch (Exception ex)
            {
                response.Create(false, ex.Message, Utility.CODE_EXCEPTION, Idetitylist, "");
            }
            return response;
        }

        #region Private Method
        /// <summary>
        /// Returns a pair whose first item is true only when both FirstName and ZipCode are
        /// non-empty and whose second item names the missing fields, or is empty when nothing is
        /// missing.
        /// </summary>
        private Tuple<bool, string> IsModelValidate(AccountSetUpModelV2 model)
        {
            bool flag = true;
            string msg = "";
            if (string.IsNullOrEmpty(model.FirstName))
            {
                // Each missing field is appended with a leading space, except the first one, so
                // the spaces can later serve as separators.
                msg = msg + "FirstName";
                flag = false;
            }
            if (string.IsNullOrEmpty(model.ZipCode))
            {
                msg = msg + " Zipcode";
                flag = false;
            }
            if (!string.IsNullOrEmpty(msg))
            {
                // Spaces are replaced before the prefix is added, so the prefix keeps its own
                // spaces; with both fields missing, "FirstName Zipcode" becomes "Please enter the
                // following detail:-FirstName,Zipcode".
                msg = "Please enter the following detail:-" + msg.Replace(" ", ",");
            }
            return new Tuple<bool, string>(flag, msg);
        }
        #endregion
    }
}
