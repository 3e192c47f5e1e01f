// Plain stand-in for the Okta SDK's client (Okta's directory is a sign-in service, not rebuilt here), written from
// this code base's callers: built from an OktaClientConfiguration and an HTTP client, which it keeps.
using System.Net.Http;
using Okta.Sdk.Configuration;

namespace Okta.Sdk
{
    public interface IOktaClient
    {
        OktaClientConfiguration Configuration { get; }
    }

    public class OktaClient : IOktaClient
    {
        public OktaClient(OktaClientConfiguration configuration, HttpClient httpClient)
        {
            Configuration = configuration;
            HttpClient = httpClient;
        }

        public OktaClientConfiguration Configuration { get; }

        public HttpClient HttpClient { get; }
    }
}

namespace Okta.Sdk.Configuration
{
    /// <summary>The Okta organisation's address and the API token the client signs its calls with.</summary>
    public class OktaClientConfiguration
    {
        public string OktaDomain { get; set; }
        public string Token { get; set; }
    }
}

namespace Okta.Sdk.Internal
{
    public static class DefaultHttpClient
    {
        public static HttpClient Create() => new HttpClient();
    }
}
