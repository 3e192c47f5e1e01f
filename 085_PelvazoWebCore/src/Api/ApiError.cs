namespace Pelvazo.Web.Core.Api
{
    /// <summary>
    /// The body of an API error response: the message shown to the caller and, where there is one,
    /// the help page about it (028's ApiErrorFilter, ApiException).
    /// </summary>
    public class ApiError
    {
        public ApiError(string message, string helpUrl = null)
        {
            Message = message;
            HelpUrl = helpUrl;
        }

        public string Message { get; }

        public string HelpUrl { get; }
    }
}
