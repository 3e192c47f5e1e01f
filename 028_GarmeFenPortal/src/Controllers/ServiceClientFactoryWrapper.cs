/*
 * Registers as the single IServiceClientFactory instance a wrapper that forwards every request to
 * a ServiceClientFactory built around the injected HTTP client provider.
 */
using System.Security.Claims;
using Autofac.AttributeExtensions;
using GalveDor.Core;
using Pelvazo.ApiUtils;
using Microsoft.Rest;

namespace GarmeFen.Portal.Controllers
{
    [SingleInstance(As = new[] { typeof(IServiceClientFactory) })]
    public class ServiceClientFactoryWrapper : IServiceClientFactory
    {
        private readonly IServiceClientFactory _serviceClientFactory;

        public ServiceClientFactoryWrapper(IHttpClientProvider httpClientProvider) =>
            _serviceClientFactory = new ServiceClientFactory(httpClientProvider);

        // Claims reach the inner factory as the same params array, in the order given.
        public T Create<T>(string serviceUrl, string sharedKeyBase64, params Claim[] claims) where T : ServiceClient<T> =>
            _serviceClientFactory.Create<T>(serviceUrl, sharedKeyBase64, claims);
    }
}
