// Part of the WampSharp stand-in (not served here): the router. It accepts the connections of its
// transports and gives each a router session in the realm the client asks for.
using System;
using System.Collections.Generic;
using System.Linq;
using WampSharp.Core.Listener;
using WampSharp.V2.Authentication;
using WampSharp.V2.Binding;
using WampSharp.V2.Binding.Transports;
using WampSharp.V2.Core.Listener;
using WampSharp.V2.Realm;

namespace WampSharp.V2
{
    public interface IWampHost : IDisposable
    {
        /// <summary>Accepts the connections the transport makes in one of the bindings, once the host is open.</summary>
        void RegisterTransport(IWampTransport transport, IEnumerable<IWampBinding> bindings);

        void Open();

        IWampRealmContainer RealmContainer { get; }
    }

    /// <summary>
    /// A router whose clients join without authentication. Disposing it disconnects its clients and
    /// stops listening; the transports stay with their owner, so a new host may open them again.
    /// </summary>
    public class WampHost : IWampHost
    {
        private readonly IWampSessionAuthenticatorFactory _authenticatorFactory;
        private readonly WampRealmContainer _realms = new WampRealmContainer();
        private readonly List<(IWampTransport Transport, IWampBinding[] Bindings)> _transports = new List<(IWampTransport, IWampBinding[])>();
        private readonly List<IDisposable> _listeners = new List<IDisposable>();
        private readonly HashSet<WampRouterSession> _sessions = new HashSet<WampRouterSession>();
        private bool _open;
        private bool _disposed;

        public WampHost() : this(null)
        {
        }

        protected WampHost(IWampSessionAuthenticatorFactory authenticatorFactory)
        {
            _authenticatorFactory = authenticatorFactory;
        }

        public IWampRealmContainer RealmContainer => _realms;

        public void RegisterTransport(IWampTransport transport, IEnumerable<IWampBinding> bindings)
        {
            lock (_sessions)
            {
                if (_open) throw new InvalidOperationException("Transports must be registered before the host opens");
                _transports.Add((transport, bindings.ToArray()));
            }
        }

        public void Open()
        {
            lock (_sessions)
            {
                if (_disposed) throw new ObjectDisposedException(nameof(WampHost));
                if (_open) throw new InvalidOperationException("The host is already open");
                _open = true;
            }

            foreach (var (transport, bindings) in _transports)
            {
                _listeners.Add(transport.Listen(bindings, Accept));
                transport.Open();
            }
        }

        private void Accept(IWampConnection connection, IWampBinding binding)
        {
            lock (_sessions)
            {
                if (_disposed)
                {
                    connection.Dispose();
                    return;
                }

                _sessions.Add(new WampRouterSession(connection, binding, _authenticatorFactory, _realms, Ended));
            }
        }

        private void Ended(WampRouterSession session)
        {
            lock (_sessions) _sessions.Remove(session);
        }

        public void Dispose()
        {
            List<WampRouterSession> sessions;
            lock (_sessions)
            {
                if (_disposed) return;
                _disposed = true;
                sessions = _sessions.ToList();
            }

            foreach (var listener in _listeners)
                listener.Dispose();
            foreach (var session in sessions)
                session.Close();
        }
    }
}
