using System;
using System.Net;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Client
{
    /// <summary>
    /// A rest endpoint answered with a non-success status (written from its callers: RequestSender
    /// throws it with the response's status code, MaterializeRestResultTableJob logs StatusCode).
    /// </summary>
    public class RestResponseException : Exception
    {
        public RestResponseException(HttpStatusCode statusCode)
            : base($"The rest endpoint returned {(int)statusCode} ({statusCode}).")
        {
            StatusCode = statusCode;
        }

        public HttpStatusCode StatusCode { get; }
    }
}
