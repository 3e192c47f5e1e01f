/*
 * Builds one RouterAuthenticationFactory from four authenticator providers and registers it as the
 * session authenticator factory. Every session authenticator request is passed to it unchanged.
 */
using Pelvazo.Attributes;
using GarmeFen.Portal;
using GarmeFen.Portal.Wamp;
using ObmeDor.UI.DataGateways.Proxies;
using ObmeDor.UI.DataSource;
using Pelvazo.Utilities;
using Pelvazo.Wamp.Authentication;
using WampSharp.V2.Authentication;
using Autofac.AttributeExtensions;

namespace GarmeFen.Portal.Helpers.ServiceBus
{
    /// <summary>
    /// Registered as the only IWampSessionAuthenticatorFactory that the container gives out.
    /// </summary>
    [SingleInstance(As = new[] {typeof (IWampSessionAuthenticatorFactory)})]
    public class RouterAuthenticationFactoryWrapper : IWampSessionAuthenticatorFactory
    {
        private readonly RouterAuthenticationFactory _inner;

        public RouterAuthenticationFactoryWrapper(DataGatewayAuthenticatorProvider dataGatewayAuthenticatorProvider,
            DataSourceAuthenticatorProvider dataSourceAuthenticatorProvider,
            LoggingAuthenticatorProvider loggingAuthenticatorProvider,
            ServiceBusAuthenticatorProvider serviceBusAuthenticatorProvider)
        {
            // Providers go to the inner factory in this order: data gateway, data source, logging,
            // service bus.
            _inner = new RouterAuthenticationFactory(new ISessionAuthenticatorProvider[]
            {
                dataGatewayAuthenticatorProvider,
                dataSourceAuthenticatorProvider,
                loggingAuthenticatorProvider,
                serviceBusAuthenticatorProvider
            });
        }

        // Client details and the transport authenticator are forwarded unchanged.
        public IWampSessionAuthenticator GetSessionAuthenticator(WampPendingClientDetails details, IWampSessionAuthenticator transportAuthenticator)
        {
            return _inner.GetSessionAuthenticator(details, transportAuthenticator);
        }
    }
}
