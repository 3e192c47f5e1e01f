/*
 * Gives WAMP router clients the five authentication tokens as strings. It reads each Guid setting
 * on every property access, so a token written later by the router starter shows up on the next
 * read. Guid.Empty becomes an empty string.
 */
using System;
using Autofac.AttributeExtensions;
using Pelvazo.Attributes;
using GarmeFen.Core.Settings.New;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Helpers.ServiceBus
{
    [SingleInstance(As = new Type[] { typeof(IWampRouterAuthenticationTokens) })]
    public class WampRouterAuthenticationTokenProvider : IWampRouterAuthenticationTokens
    {
        private readonly UncachedRouterAuthenticationToken _routerAuthenticationToken;
        private readonly DataGatewayConsumerToken _dataGatewayConsumerToken;
        private readonly DataSourceConsumerToken _dataSourceConsumerToken;
        private readonly LoggingCallerToken _loggingCallerToken;
        private readonly LoggingCalleeToken _loggingCalleeToken;

        public WampRouterAuthenticationTokenProvider
        (
            UncachedRouterAuthenticationToken routerAuthenticationToken,
            DataGatewayConsumerToken dataGatewayConsumerToken,
            DataSourceConsumerToken dataSourceConsumerToken,
            LoggingCallerToken loggingCallerToken,
            LoggingCalleeToken loggingCalleeToken
        )
        {
            _routerAuthenticationToken = routerAuthenticationToken;
            _dataGatewayConsumerToken = dataGatewayConsumerToken;
            _dataSourceConsumerToken = dataSourceConsumerToken;
            _loggingCallerToken = loggingCallerToken;
            _loggingCalleeToken = loggingCalleeToken;
        }

        // Guid.Empty maps to an empty string; any other Guid uses its default ToString form, 32
        // hex digits in 8-4-4-4-12 groups with hyphens.
        private static string DefaultValue(Guid value)
        {
            return value == Guid.Empty ? string.Empty : value.ToString();
        }

        // Reads the setting on each access rather than caching the string.
        public string ServiceBusAuthentication => DefaultValue(_routerAuthenticationToken.Value);

        public string DataGatewayConsumer => DefaultValue(_dataGatewayConsumerToken.Value);
        public string DataSourceConsumer => DefaultValue(_dataSourceConsumerToken.Value);

        public string LoggingCaller => DefaultValue(_loggingCallerToken.Value);
        public string LoggingCallee => DefaultValue(_loggingCalleeToken.Value);
    }
}
