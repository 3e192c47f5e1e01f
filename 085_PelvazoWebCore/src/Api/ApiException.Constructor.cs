using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;

namespace Pelvazo.Web.Core.Api
{
    /// <summary>
    /// The other half of the partial ApiException: the response it ends the request with, its
    /// status code and the error as the API's JSON.
    /// </summary>
    public partial class ApiException
    {
        public ApiException(HttpStatusCode statusCode, ApiError error) :
            base(new HttpResponseMessage(statusCode)
            {
                Content = new ObjectContent<ApiError>(error, new JsonMediaTypeFormatter { SerializerSettings = ApiJsonSettings.Api })
            })
        {
        }
    }
}
