using System;
using System.Net;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting
{
    /// <summary>
    /// Exception thrown when an API request to the forecasting API failed.
    /// </summary>
    public class ForecastingApiException : Exception
    {
        /// <summary>
        /// Kept apart from the message so the user-facing text stays short and the verbose reply
        /// can be logged separately.
        /// </summary>
        private readonly string _details;

        /// <summary>
        /// Constructs a <see cref="ForecastingApiException"/>.
        /// </summary>
        /// <param name="message">User friendly message</param>
        /// <param name="details">Detailed information</param>
        public ForecastingApiException(string message, string details)
            : base(message)
        {
            _details = details;
        }

        /// <summary>
        /// Verbose details.
        /// </summary>
        public string Details => _details;

        /// <summary>
        /// Creates an exception for a request that returned an unsuccessful response.
        /// </summary>
        /// <param name="statusCode">HTTP status code</param>
        /// <param name="details">Detailed information</param>
        /// <returns>Exception</returns>
        public static ForecastingApiException BadResponse(HttpStatusCode statusCode, string details)
        {
            var message = GetMessageForStatus(statusCode);
            return new ForecastingApiException(message, details);
        }

        /// <summary>
        /// Creates an exception for a request that returned a malformed response.
        /// </summary>
        /// <param name="verboseDetails">Verbose details</param>
        /// <returns>Exception</returns>
        public static ForecastingApiException MalformedResponse(string verboseDetails)
        {
            // The message is fixed; everything known about the bad reply travels in the details.
            return new ForecastingApiException("Forecasting API returned malformed response", verboseDetails);
        }

        private static string GetMessageForStatus(HttpStatusCode statusCode)
        {
            string message;
            // Only 400 and 401 get tailored wording; every other status, including server errors,
            // falls through to the generic text.
            switch (statusCode)
            {
                case HttpStatusCode.BadRequest:
                    message = "Request was malformed";
                    break;
                case HttpStatusCode.Unauthorized:
                    message = "Service was not able to be authorised, check credentials are correct";
                    break;
                default:
                    // The status appears by its enum name, for example "Service returned
                    // unsuccessful response NotFound" for 404; a code with no named member appears
                    // as its number.
                    message = $"Service returned unsuccessful response {statusCode}";
                    break;
            }

            return message;
        }
    }
}
