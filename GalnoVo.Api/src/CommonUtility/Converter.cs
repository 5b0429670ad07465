using GalnoVo.Api.Models;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Web.Http;
using System.Web.Http.Results;

namespace GalnoVo.Api.CommonUtility
{
    /// <summary>
    /// Turns a controller's Response into the JSON answer with the given status code.
    /// </summary>
    public class Converter
    {
        public IHttpActionResult ApiResponseMessage<T>(Response<T> response, HttpStatusCode statusCode)
        {
            return new ResponseMessageResult(new HttpResponseMessage(statusCode)
            {
                Content = new ObjectContent<Response<T>>(response, new JsonMediaTypeFormatter())
            });
        }
    }
}
