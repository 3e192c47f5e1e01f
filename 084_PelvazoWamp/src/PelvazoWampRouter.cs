/*
 * Hosts a WAMP router that takes OWIN web-socket clients and in-process clients over one shared
 * JSON binding, and creates in-memory channels for callers. Start builds an authenticating host,
 * registers both transports and opens it. Channel creation uses that host, so Start must come
 * first. Each realm a channel is created for gets its session management service recorded by realm
 * id, so that Stop can dispose them before disposing the host.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using Pelvazo.Collections;
using Pelvazo.Wamp.Authentication;
using Pelvazo.Wamp.Owin;
using WampSharp.Binding;
using WampSharp.V2;
using WampSharp.V2.Authentication;
using WampSharp.V2.Binding;
using WampSharp.V2.Client;
using WampSharp.V2.MetaApi;
using WampSharp.V2.Realm;
using WampSharp.V2.Transports;

namespace Pelvazo.Wamp
{
    public class PelvazoWampRouter : IWampRouter, IInMemoryChannelFactory
    {
        private readonly IList<IWampBinding> _bindings;
        private readonly JTokenJsonBinding _jTokenJsonBinding;
        /// <summary>
        /// With the immediate scheduler, transport work runs synchronously on the calling thread.
        /// </summary>
        private readonly InMemoryTransport _inMemoryTransport = new InMemoryTransport(Scheduler.Immediate);
        private readonly WampChannelFactory _channelFactory = new WampChannelFactory();
        /// <summary>
        /// Session management services, keyed by realm id, for each realm a channel has been
        /// created in.
        /// </summary>
        private readonly IDictionary<string, IDisposable> _realmSessionManagementServices = new Dictionary<string, IDisposable>();

        private IWampHost _wampHost;
        private readonly IOwinWebSocketTransportProvider _webSocketTransportProvider;
        private readonly IWampSessionAuthenticatorFactory _wampSessionAuthenticatorFactory;

        public PelvazoWampRouter(IOwinWebSocketTransportProvider webSocketTransportProvider, IWampSessionAuthenticatorFactory wampSessionAuthenticatorFactory)
        {
            _webSocketTransportProvider = webSocketTransportProvider;
            _wampSessionAuthenticatorFactory = wampSessionAuthenticatorFactory;
            _jTokenJsonBinding = new JTokenJsonBinding();
            _bindings = new List<IWampBinding> { _jTokenJsonBinding };
        }

        public void Start()
        {
            // Each Start creates a new host. The web-socket provider must already be configured,
            // or GetTransport throws here.
            _wampHost = new WampAuthenticationHost(_wampSessionAuthenticatorFactory);
            _wampHost.RegisterTransport(_webSocketTransportProvider.GetTransport(), _bindings);
            _wampHost.RegisterTransport(_inMemoryTransport, _bindings);

            _wampHost.Open();
        }

        public void Stop()
        {
            if (_wampHost == null) { throw new InvalidOperationException("Cannot stop before starting"); }

            try
            {
                var capturedExceptions = new List<Exception>();

                // Every service is disposed even when an earlier one fails. The failures are
                // collected and thrown together afterwards.
                _realmSessionManagementServices.Values.ForEach(session => TryExecute(session.Dispose, capturedExceptions));

                if (capturedExceptions.Any())
                {
                    throw new AggregateException(capturedExceptions);
                }
            }
            finally
            {
                // This runs whether or not disposal failed, so the map is emptied and the host
                // disposed before any AggregateException leaves Stop.
                _realmSessionManagementServices.Clear();
                _wampHost.Dispose();
            }
        }

        public void Dispose()
        {
            // Dispose goes through Stop, so disposing a router that was never started throws
            // InvalidOperationException.
            Stop();
        }

        public IWampChannel CreateChannel(string realmId)
        {
            // The realm's session management service is registered under its realm id through
            // GetOrCreateNew before connecting. The lambda reads _wampHost, which Start sets.
            _realmSessionManagementServices.GetOrCreateNew(realmId, id => _wampHost.RealmContainer.GetRealmByName(id).HostSessionManagementService());
            // Each channel gets its own client connection on the shared in-memory transport, using
            // the binding the host registered.
            var clientConnection = _inMemoryTransport.CreateClientConnection(_jTokenJsonBinding, Scheduler.Immediate);
            return _channelFactory.CreateChannel(realmId, clientConnection, _jTokenJsonBinding);
        }

        public IWampChannel CreateChannel(string realmId, string authToken)
        {
            _realmSessionManagementServices.GetOrCreateNew(realmId, id => _wampHost.RealmContainer.GetRealmByName(id).HostSessionManagementService());
            var clientConnection = _inMemoryTransport.CreateClientConnection(_jTokenJsonBinding, Scheduler.Immediate);
            // This matches the overload above, except that the channel authenticates with a token
            // authenticator built from authToken.
            return _channelFactory.CreateChannel(realmId, clientConnection, _jTokenJsonBinding, new ClientTokenAuthenticator(authToken));
        }

        /// <summary>
        /// Any exception from action is recorded instead of propagating, so Stop continues through
        /// the remaining services.
        /// </summary>
        private static void TryExecute(Action action, List<Exception> capturedExceptions)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                capturedExceptions.Add(ex);
            }
        }
    }
}
