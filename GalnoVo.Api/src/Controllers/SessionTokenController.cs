/*
 * Provides one unauthenticated-looking POST endpoint that asks the injected token repository for a
 * temporary token and reports success only when a non-empty token value comes back, answering OK
 * with the token or NotFound with an empty token object.
 */
using GalnoVo.Api.Filters;
using GalnoVo.Api.Models;
using GalnoVo.Common.Interface;
using GalnoVo.Common.Model;
using GalnoVo.Common.Utilities;
using System.ComponentModel;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;

namespace GalnoVo.Api.Controllers
{
    [RoutePrefix("api")]
    public class SessionTokenController : ApiController
    {
        ITokenRepository _IToken;
        public SessionTokenController(ITokenRepository _iToken)
        {
            _IToken = _iToken;
        }

        [AcceptVerbs("POST")]
        [Description("Generate Temp token")]
        [ResponseType(typeof(ResponseMobileApi<TempTokenResponse>))]
        [Route("generatetemptoken")]
        public ResponseMobileApi<TempTokenResponse> GenerateTempToken(TempTokenRequest request)
        {
            ResponseMobileApi<TempTokenResponse> apiRes = new ResponseMobileApi<TempTokenResponse>();
            var response = _IToken.GenerateTempToken(request);
            // Success is judged solely by the token text; any other fields of the repository
            // response do not affect the outcome.
            if (!string.IsNullOrEmpty(response.TokenValue))
            {
                apiRes.Create(true, "Token generated.", System.Net.HttpStatusCode.OK, response);
            }
            else
            {
                // There is no try/catch here, so an exception from the repository is left to the
                // Web API pipeline instead of being turned into this envelope.
                apiRes.Create(false, "Token not generated", System.Net.HttpStatusCode.NotFound, new TempTokenResponse() { });
            }
            return apiRes;
        }
    }
}
