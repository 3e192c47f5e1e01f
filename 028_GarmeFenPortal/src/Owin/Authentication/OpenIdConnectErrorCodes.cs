namespace GarmeFen.Portal.Owin.Authentication
{
    /// <summary>
    /// The authorization endpoint's error codes (OAuth 2.0, RFC 6749 4.1.2.1) that OpenIdErrorHandlingMiddleware
    /// answers with a redirect instead of an error page.
    /// </summary>
    public static class OpenIdConnectErrorCodes
    {
        public const string AccessDenied = "access_denied";
        public const string ServerError = "server_error";
        public const string TemporarilyUnavailable = "temporarily_unavailable";
    }
}
