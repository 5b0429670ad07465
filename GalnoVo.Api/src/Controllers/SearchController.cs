/*
 * Exposes two authorized POST search endpoints under the api prefix. Each hands its request to an
 * injected search repository and wraps the returned list in a Response envelope. searchuserList
 * first builds a repository request from the incoming model, flattening the interest list into one
 * comma-separated string, while SearchUserPost passes its model straight through. Both actions set
 * the shared responseIHttpActionResult field in every branch and return it. They answer with HTTP
 * 200 for results, empty results and exceptions alike, told apart only by the success flag and
 * code inside the envelope.
 */
using GalnoVo.Api.CommonUtility;
using GalnoVo.Api.Filters;
using GalnoVo.Api.Models;
using GalnoVo.Common.Interface;
using GalnoVo.Common.Model;
using GalnoVo.Common.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using System.Web.Http.Filters;

namespace GalnoVo.Api.Controllers
{
    [RoutePrefix("api")]
    public class SearchController : ApiController
    {
        #region Member declarations
        /// <summary>
        /// Supplied once through the constructor; every search in this controller is delegated to
        /// it.
        /// </summary>
        private readonly ISearchRepository _ISearchRepository;
        /// <summary>
        /// Instance field rather than a local: each branch of both actions assigns it, and the
        /// action returns whatever was stored last.
        /// </summary>
        private IHttpActionResult responseIHttpActionResult;
        #endregion

        #region constructor
        public SearchController(ISearchRepository ISearchRepository)
        {
            _ISearchRepository = ISearchRepository;
        } 
        #endregion

        #region Public Methods
        [HttpPost]
        [ResponseType(typeof(Response<ResponseSearchUser>))]
        [Route("searchuser")]
        [CommonAuthorization]
        public IHttpActionResult searchuserList(SearchUserModel model)
        {
            // Created up front so the catch block can still build an error envelope from it.
            Response<ResponseSearchUser> response = new Response<ResponseSearchUser>();
            try
            {
                RequestSearchUser searchRequest = new RequestSearchUser();
                List<ResponseSearchUser> res;
                // A missing interest list is sent as an empty string instead of null; otherwise
                // the ids are joined, so a list of 3, 7 and 12 reaches the repository as "3,7,12".
                if (model.userintrest != null)
                {
                    string intrestId = string.Join(",", model.userintrest.ToArray());
                    searchRequest.userintrest = intrestId;
                }
                else
                {
                    searchRequest.userintrest = "";
                }
                // Only user id, search text and page number are copied across besides interests;
                // other fields of the model are not forwarded.
                searchRequest.UserId = model.UserId;
                searchRequest.searchtext = model.SearchText;
                searchRequest.PageNo = model.pageNo;

                // An empty list takes the not-found branch below; a null return would throw on
                // Count and end in the catch block.
                res = _ISearchRepository.searchuserList(searchRequest);
                if (res.Count > 0)
                {
                    response = response.Create(true, Utility.MSG_DATA_SAVED, Utility.CODE_SUCCESS_RESPONSE, res, "");
                    responseIHttpActionResult = new Converter().ApiResponseMessage<ResponseSearchUser>(response, HttpStatusCode.OK);
                }
                else
                {
                    // An empty list is sent rather than null, so clients always receive a list in
                    // the data field.
                    response = response.Create(false, Utility.MSG_DATA_NOT_SAVED, Utility.CODE_DATA_NOT_FOUND, new List<ResponseSearchUser>(), "");
                    responseIHttpActionResult = new Converter().ApiResponseMessage<ResponseSearchUser>(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                // The exception message itself becomes the client-visible message, and the HTTP
                // status stays 200 with only the exception code marking the failure.
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, new List<ResponseSearchUser>(), "");
                responseIHttpActionResult = new Converter().ApiResponseMessage<ResponseSearchUser>(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }

        [HttpPost]
        [ResponseType(typeof(Response<ResponseDiscoverPost>))]
        [Route("SearchUserPost")]
        [CommonAuthorization]
        public IHttpActionResult SearchUserPost(RequestSearchDiscoverPostNew model)
        {
            Response<ResponseDiscoverPost> response = new Response<ResponseDiscoverPost>();
            try
            {
                List<ResponseDiscoverPost> res;
                // The request model is forwarded unchanged, so any paging or filtering it carries
                // is interpreted by the repository.
                res = _ISearchRepository.SearchUserPost(model);
                if (res.Count > 0)
                {
                    response = response.Create(true, "User post received successfully.", Utility.CODE_SUCCESS_RESPONSE, res, "");
                    responseIHttpActionResult = new Converter().ApiResponseMessage<ResponseDiscoverPost>(response, HttpStatusCode.OK);
                }
                else
                {
                    response = response.Create(false, "User post not received.", Utility.CODE_DATA_NOT_FOUND, new List<ResponseDiscoverPost>(), "");
                    responseIHttpActionResult = new Converter().ApiResponseMessage<ResponseDiscoverPost>(response, HttpStatusCode.OK);
                }
            }
            catch (Exception ex)
            {
                response = response.Create(false, ex.Message, Utility.CODE_EXCEPTION, new List<ResponseDiscoverPost>(), "");
                responseIHttpActionResult = new Converter().ApiResponseMessage<ResponseDiscoverPost>(response, HttpStatusCode.OK);
            }
            return responseIHttpActionResult;
        }
        #endregion
    }
}
