/*
 * Provides HttpClient instances through both the framework factory interface and a local
 * IHttpClientFactory. When the HttpClientFactory feature switch is off, each call returns a new
 * HttpClient. Otherwise a private ServiceProvider is built on first use, and the framework factory
 * is resolved from it once and cached.
 */
using System;
using System.Net.Http;
using Autofac.AttributeExtensions;
using Microsoft.Extensions.DependencyInjection;
using Pelvazo.FeatureSwitching;

namespace GarmeFen.Core.Http {
    [SingleInstance(As = new[] { typeof(System.Net.Http.IHttpClientFactory), typeof(IHttpClientFactory) })]
    public class HttpClientFactory : System.Net.Http.IHttpClientFactory, IHttpClientFactory, IDisposable {
        public HttpClient CreateClient(string name) {
            // The switch is checked on every call, so toggling it affects later clients without
            // rebuilding anything.
            if (!CoreSwitch.HttpClientFactory.Enabled) {
                return new HttpClient();
            }
            return Factory.CreateClient(name);
        }

        // The default client, wrapped; a timeout is set as HttpClientBuilder sets it.
        public IHttpClient Create(TimeSpan? timeout = null) {
            // An empty name selects the default unnamed client configuration. A null timeout
            // leaves HttpClient's own default unchanged.
            var client = CreateClient(string.Empty);
            if (timeout.HasValue)
                client.Timeout = timeout.Value;
            return new HttpClientWrapper(client);
        }

        private System.Net.Http.IHttpClientFactory Factory
            => _httpClientFactory ?? (_httpClientFactory = Provider.GetRequiredService<System.Net.Http.IHttpClientFactory>());

        private ServiceProvider Provider => _serviceProvider ?? (_serviceProvider = CreateServiceProvider());

        private ServiceProvider CreateServiceProvider() {
            var services = new ServiceCollection();
            AddHttpClient(services);
            return services.BuildServiceProvider();
        }

        // Subclasses can override this to change what is registered in the private service
        // collection before the provider is built.
        protected virtual void AddHttpClient(IServiceCollection services) {
            services.AddHttpClient();
        }

        // Disposes only the lazily built provider. Clients that were returned by the first branch
        // are owned by their callers.
        public void Dispose() {
            _serviceProvider?.Dispose();
            _serviceProvider = null;
        }

        System.Net.Http.IHttpClientFactory _httpClientFactory;
        ServiceProvider _serviceProvider;
    }
}
