/*
 * Builds WampSharp channels that join a realm over WebSocket, with JSON serialization and either
 * the default or a token authenticator. Both public overloads go through one private builder. That
 * builder picks the transport when it is called: the platform ClientWebSocket when the environment
 * can construct one, otherwise WebSocket4Net. The support check runs once per process, and its
 * result is cached in a static Lazy.
 */
using System;
using System.Net.WebSockets;
using WampSharp.Binding;
using WampSharp.V2;
using WampSharp.V2.Authentication;
using WampSharp.V2.Client;
using WampSharp.V2.Fluent;
using WampSharp.V2.Realm;
using WampSharp.WebSocket4Net;
using WampSharp.WebSockets;
using Pelvazo.Wamp.Authentication;
using static WampSharp.V2.Fluent.NewtonsoftJsonChannelFactoryExtensions;
using static WampSharp.V2.Fluent.ChannelFactoryExtensions;
using static WampSharp.V2.Fluent.WebSocketChannelFactoryExtensions;
using static WampSharp.V2.Fluent.WebSocket4NetChannelFactoryExtensions;
using static WampSharp.V2.Fluent.ChannelFactorySyntax;
using Newtonsoft.Json;

namespace Pelvazo.Wamp
{
    public class ChannelFactory : IChannelFactory
    {
        private readonly WampChannelFactory _factory = new WampChannelFactory();
        /// <summary>
        /// Evaluated on the first channel creation only; the result is shared by all instances for
        /// the process lifetime.
        /// </summary>
        private static readonly Lazy<bool> CanUseNativeWebSockets = new Lazy<bool>(CheckEnvironmentSupportsNativeWebSockets);

        public IWampChannel CreateJsonChannel(Uri routerUri, string realmId)
        {
            // Without a token, falls back to WampSharp's default authenticator and a default
            // Newtonsoft serializer.
            return CreateJsonChannel(routerUri, realmId, new DefaultWampClientAuthenticator(), JsonSerializer.CreateDefault());
        }

        public IWampChannel CreateJsonChannel(Uri routerUri, string realmId, string authToken, JsonSerializer serializer)
        {
            return CreateJsonChannel(routerUri, realmId, new ClientTokenAuthenticator(authToken), serializer);
        }

        private IWampChannel CreateJsonChannel(Uri routerUri, string realmId, IWampClientAuthenticator clientAuthenticator, JsonSerializer serializer)
        {
            return ConnectWithWebSocket(routerUri, realmId)
                .JsonSerialization(serializer)
                .Authenticator(clientAuthenticator)
                .Build();
        }

        private ITransportSyntax ConnectWithWebSocket(Uri routerUri, string realmId)
        {
            return CanUseNativeWebSockets.Value
                ? ConnectWithNativeWebSocket(routerUri, realmId)
                : ConnectWithWebSocket4Net(routerUri, realmId);
        }

        private ITransportSyntax ConnectWithNativeWebSocket(Uri routerUri, string realmId)
        {
            return _factory
                .ConnectToRealm(realmId)
                .WebSocketTransport(() => new ClientWebSocket() { Options = { KeepAliveInterval = TimeSpan.Zero } }, routerUri);
        }

        private static bool CheckEnvironmentSupportsNativeWebSockets()
        {
            try
            {
                // Constructing a ClientWebSocket throws PlatformNotSupportedException where no
                // native implementation exists; the instance is disposed at once because only the
                // probe matters.
                new ClientWebSocket().Dispose();
                return true;
            }
            catch (PlatformNotSupportedException)
            {
                return false;
            }
        }

        private IWebSocket4NetTransportSyntax ConnectWithWebSocket4Net(Uri routerUri, string realmId)
        {
            return _factory
                .ConnectToRealm(realmId)
                .WebSocket4NetTransport(protocol => new WebSocket4Net.WebSocket(
                    routerUri.ToString(),
                    protocol));
        }
    }
}
