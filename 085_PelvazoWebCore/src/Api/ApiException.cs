/*
 * Lets an API error be thrown from a status code and plain message by wrapping the message in an
 * ApiError.
 */
using System.Net;
using System.Net.Http;
using System.Web.Http;

namespace Pelvazo.Web.Core.Api
{
    public partial class ApiException : HttpResponseException
    {
        public ApiException(HttpStatusCode statusCode, string message) :
            this(statusCode, new ApiError(message)) { }
    }
}
