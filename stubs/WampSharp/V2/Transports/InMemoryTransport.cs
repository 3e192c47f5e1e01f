// Part of the WampSharp stand-in (not served here): a transport inside one process; client
// connections are pairs of in-memory ends that pass the message objects themselves.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using WampSharp.Core.Listener;
using WampSharp.V2.Binding;
using WampSharp.V2.Binding.Transports;

namespace WampSharp.V2.Transports
{
    public class InMemoryTransport : IWampTransport
    {
        private readonly IScheduler _routerScheduler;
        private readonly object _gate = new object();
        private readonly List<(IWampBinding[] Bindings, Action<IWampConnection, IWampBinding> Accepted)> _listeners =
            new List<(IWampBinding[], Action<IWampConnection, IWampBinding>)>();
        private bool _open;
        private bool _disposed;

        /// <param name="routerScheduler">Delivers the messages to the router's end of each connection.</param>
        public InMemoryTransport(IScheduler routerScheduler)
        {
            _routerScheduler = routerScheduler;
        }

        public IDisposable Listen(IEnumerable<IWampBinding> bindings, Action<IWampConnection, IWampBinding> accepted)
        {
            var listener = (bindings.ToArray(), accepted);
            lock (_gate) _listeners.Add(listener);
            return Disposable.Create(() => { lock (_gate) _listeners.Remove(listener); });
        }

        public void Open()
        {
            lock (_gate)
            {
                if (_disposed) throw new ObjectDisposedException(nameof(InMemoryTransport));
                _open = true;
            }
        }

        public void Dispose()
        {
            lock (_gate)
            {
                _disposed = true;
                _open = false;
                _listeners.Clear();
            }
        }

        /// <summary>
        /// A client connection through this transport; each Connect makes a new pair of ends and hands
        /// the router's end to the listener of <paramref name="binding"/>.
        /// </summary>
        /// <param name="clientScheduler">Delivers the messages to the client's end.</param>
        public IControlledWampConnection CreateClientConnection(IWampBinding binding, IScheduler clientScheduler)
        {
            return new ClientConnection(this, binding, clientScheduler);
        }

        private Action<IWampConnection, IWampBinding> ListenerFor(IWampBinding binding)
        {
            lock (_gate)
            {
                if (!_open)
                    throw new InvalidOperationException("The in-memory transport is not open");
                var listener = _listeners.FirstOrDefault(l => l.Bindings.Any(b => b.Name == binding.Name));
                return listener.Accepted ?? throw new InvalidOperationException("No router listens for binding " + binding.Name);
            }
        }

        private sealed class ClientConnection : IControlledWampConnection
        {
            private readonly InMemoryTransport _transport;
            private readonly IWampBinding _binding;
            private readonly IScheduler _clientScheduler;
            private ConnectionEnd _current;

            public ClientConnection(InMemoryTransport transport, IWampBinding binding, IScheduler clientScheduler)
            {
                _transport = transport;
                _binding = binding;
                _clientScheduler = clientScheduler;
            }

            public event Action<JObject> MessageArrived;
            public event Action<Exception> ConnectionClosed;

            public Task Connect()
            {
                var accepted = _transport.ListenerFor(_binding);
                var clientEnd = new ConnectionEnd(_clientScheduler);
                var routerEnd = new ConnectionEnd(_transport._routerScheduler);
                clientEnd.Peer = routerEnd;
                routerEnd.Peer = clientEnd;

                // Events of an earlier pair are no longer passed on once a new pair is current.
                clientEnd.MessageArrived += m => { if (_current == clientEnd) MessageArrived?.Invoke(m); };
                clientEnd.ConnectionClosed += e => { if (_current == clientEnd) ConnectionClosed?.Invoke(e); };
                var previous = Interlocked.Exchange(ref _current, clientEnd);
                previous?.Dispose();

                accepted(routerEnd, _binding);
                return Task.CompletedTask;
            }

            public void Send(JObject message)
            {
                (_current ?? throw new InvalidOperationException("Not connected")).Send(message);
            }

            public void Dispose()
            {
                _current?.Dispose();
            }
        }

        private sealed class ConnectionEnd : IWampConnection
        {
            private readonly IScheduler _deliverOn;
            private int _closed;
            private bool _closeDelivered;

            public ConnectionEnd(IScheduler deliverOn)
            {
                _deliverOn = deliverOn;
            }

            public ConnectionEnd Peer { get; set; }

            public event Action<JObject> MessageArrived;
            public event Action<Exception> ConnectionClosed;

            public void Send(JObject message)
            {
                if (Volatile.Read(ref _closed) != 0 || Volatile.Read(ref Peer._closed) != 0)
                    throw new InvalidOperationException("The connection is closed");
                Peer.Deliver(message);
            }

            private void Deliver(JObject message)
            {
                _deliverOn.Schedule(() =>
                {
                    // Messages sent before the close still arrive; the close itself is delivered after them.
                    if (!_closeDelivered)
                        MessageArrived?.Invoke(message);
                });
            }

            public void Dispose()
            {
                Close();
                Peer.Close();
            }

            private void Close()
            {
                if (Interlocked.Exchange(ref _closed, 1) != 0)
                    return;
                _deliverOn.Schedule(() =>
                {
                    _closeDelivered = true;
                    ConnectionClosed?.Invoke(null);
                });
            }
        }
    }
}
