/*
 * Registers one shared OwinWebSocketTransportProvider under its interface and forwards both calls
 * to it unchanged.
 */
using Pelvazo.Attributes;
using GarmeFen.Portal.Helpers.WebFarm;
using Pelvazo.ServiceBus;
using Pelvazo.ServiceBus.Api;
using Pelvazo.Utilities;
using Owin;
using WampSharp.V2.Binding.Transports;
using Pelvazo.Wamp.Owin;
using Autofac.AttributeExtensions;

namespace GarmeFen.Portal.Helpers.ServiceBus
{
    [SingleInstance(As = new[] {typeof(IOwinWebSocketTransportProvider)})]
    public class OwinWebSocketTransportProviderWrapper : IOwinWebSocketTransportProvider
    {
        // Created here, so every consumer of the interface reaches this one provider.
        private readonly OwinWebSocketTransportProvider _inner = new OwinWebSocketTransportProvider();
        public void Configure(IAppBuilder app, string path)
        {
            _inner.Configure(app, path);
        }

        public IWampTransport GetTransport()
        {
            return _inner.GetTransport();
        }
    }
}
