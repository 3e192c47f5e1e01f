/*
 * Builds an Okta SDK client for a given domain and API token. The factory is registered as one
 * shared instance.
 */
using Autofac.AttributeExtensions;

using Okta.Sdk;
using Okta.Sdk.Configuration;

namespace GarmeFen.Core.Security
{
    [SingleInstance(As = new [] {typeof(IOktaClientRefFactory)})]
    public class OktaClientRefFactory : IOktaClientRefFactory
    {
        public IOktaClientRef Create(string clientIssuerUrl, string apiKey)
        {
            // The same HTTP client goes to the Okta client and to the returned wrapper, so both
            // share it.
            var httpClient = Okta.Sdk.Internal.DefaultHttpClient.Create();
            return new OktaClientRef(new OktaClient(new OktaClientConfiguration()
            {
                OktaDomain = clientIssuerUrl,
                Token = apiKey
            }, httpClient), httpClient);
        }
    }
}
