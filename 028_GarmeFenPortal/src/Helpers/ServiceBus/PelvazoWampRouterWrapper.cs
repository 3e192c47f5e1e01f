/*
 * Exposes one PelvazoWampRouter as both the WAMP router and the in-memory channel factory,
 * forwarding every call to it unchanged.
 */
using Pelvazo.Attributes;
using GarmeFen.Portal.Helpers.WebFarm;
using Pelvazo.ServiceBus;
using Pelvazo.ServiceBus.Api;
using Pelvazo.Utilities;
using WampSharp.V2;
using WampSharp.V2.Authentication;
using Pelvazo.Wamp;
using Pelvazo.Wamp.Owin;
using Autofac.AttributeExtensions;

namespace GarmeFen.Portal.Helpers.ServiceBus
{
    /// <summary>
    /// Both interfaces resolve to this single instance, so channels are created on the router that
    /// is started and stopped here.
    /// </summary>
    [SingleInstance(As = new[] {typeof(IWampRouter), typeof(IInMemoryChannelFactory)})]
    public class PelvazoWampRouterWrapper : IWampRouter, IInMemoryChannelFactory
    {
        private readonly PelvazoWampRouter _wampRouter;

        public PelvazoWampRouterWrapper(IOwinWebSocketTransportProvider owinWebSocketTransportProvider, IWampSessionAuthenticatorFactory wampSessionAuthenticatorFactory)
        {
            // The router is built from the injected transport provider and session authenticator
            // factory.
            _wampRouter = new PelvazoWampRouter(owinWebSocketTransportProvider, wampSessionAuthenticatorFactory);
        }

        public IWampChannel CreateChannel(string realmId)
        {
            return _wampRouter.CreateChannel(realmId);
        }

        public IWampChannel CreateChannel(string realmId, string authToken)
        {
            return _wampRouter.CreateChannel(realmId, authToken);
        }

        public void Start()
        {
            _wampRouter.Start();
        }

        public void Stop()
        {
            _wampRouter.Stop();
        }

        // Disposing the wrapper disposes the inner router.
        public void Dispose()
        {
            _wampRouter.Dispose();
        }
    }
}
