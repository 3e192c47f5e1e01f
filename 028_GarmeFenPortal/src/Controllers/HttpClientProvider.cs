/*
 * Adapts the framework IHttpClientFactory to Pelvazo's IHttpClientProvider, registered as one
 * shared instance, so that each GetClient call gets a new client from the factory's default,
 * unnamed configuration.
 */
using Autofac.AttributeExtensions;
using System.Web;
using System.Web.Mvc;
using System.Net.Http;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Portal.Controllers
{
    [SingleInstance(As = new[] { typeof(Pelvazo.ApiUtils.IHttpClientProvider) })]
    internal class HttpClientProvider : Pelvazo.ApiUtils.IHttpClientProvider
    {
        private readonly System.Net.Http.IHttpClientFactory _httpClientFactory;

        public HttpClientProvider(System.Net.Http.IHttpClientFactory httpClientFactory)
        {
            _httpClientFactory = httpClientFactory;            
        }

        public System.Net.Http.HttpClient GetClient()
        {
            return _httpClientFactory.CreateClient();
        }
    }
}
