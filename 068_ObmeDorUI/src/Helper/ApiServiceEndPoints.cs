/*
 * Builds the API service's OAuth login redirect URL by appending "OAuthLoginRedirect" directly to
 * the configured base URL, with no separator added.
 */
using GarmeFen.Core.Settings.New;

namespace ObmeDor.UI.Helper
{
    public class ApiServiceEndPoints
    {
        private readonly ApiServiceBaseUrl apiServiceBaseUrl;

        public ApiServiceEndPoints(ApiServiceBaseUrl apiServiceBaseUrl)
        {
            this.apiServiceBaseUrl = apiServiceBaseUrl;
        }

        public string OAuthLoginRedirectUrl() => $"{apiServiceBaseUrl}OAuthLoginRedirect";
    }
}
