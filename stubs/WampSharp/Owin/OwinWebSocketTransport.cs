// Part of the WampSharp stand-in (not served here): the router's WebSocket transport inside an OWIN
// pipeline. It takes the WebSocket requests that ask for one of its bindings' sub-protocols, through the
// host's OWIN WebSocket extension ("websocket.Accept" and the "websocket.*" delegates).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using Owin;
using WampSharp.Core.Listener;
using WampSharp.V2.Authentication;
using WampSharp.V2.Binding;
using WampSharp.V2.Binding.Transports;
using WampSharp.WebSockets;

namespace WampSharp.Owin
{
    using AppFunc = Func<IDictionary<string, object>, Task>;
    using WebSocketAccept = Action<IDictionary<string, object>, Func<IDictionary<string, object>, Task>>;
    using WebSocketSendAsync = Func<ArraySegment<byte>, int, bool, CancellationToken, Task>;
    using WebSocketReceiveAsync = Func<ArraySegment<byte>, CancellationToken, Task<Tuple<int, bool, int>>>;
    using WebSocketCloseAsync = Func<int, string, CancellationToken, Task>;

    public class OwinWebSocketTransport : IWampTransport
    {
        private const int TextMessage = 1;
        private const int CloseMessage = 8;

        private readonly object _gate = new object();
        private readonly List<(IWampBinding[] Bindings, Action<IWampConnection, IWampBinding> Accepted)> _listeners =
            new List<(IWampBinding[], Action<IWampConnection, IWampBinding>)>();
        private readonly HashSet<WebSocketMessageChannel> _connections = new HashSet<WebSocketMessageChannel>();
        private bool _open;

        /// <param name="app">The pipeline (or branch) whose WebSocket requests this transport takes.</param>
        /// <param name="cookieAuthenticatorFactory">Not used: clients authenticate through the router's factory.</param>
        public OwinWebSocketTransport(IAppBuilder app, ICookieAuthenticatorFactory cookieAuthenticatorFactory = null)
        {
            app.Use(new Func<AppFunc, AppFunc>(next => environment => Handle(environment, next)));
        }

        public IDisposable Listen(IEnumerable<IWampBinding> bindings, Action<IWampConnection, IWampBinding> accepted)
        {
            var listener = (bindings.ToArray(), accepted);
            lock (_gate) _listeners.Add(listener);
            return Disposable.Create(() => { lock (_gate) _listeners.Remove(listener); });
        }

        public void Open()
        {
            lock (_gate) _open = true;
        }

        /// <summary>Stops taking WebSocket requests and closes the connections it took.</summary>
        public void Dispose()
        {
            List<WebSocketMessageChannel> connections;
            lock (_gate)
            {
                _open = false;
                connections = _connections.ToList();
            }

            foreach (var connection in connections)
                connection.Dispose();
        }

        private Task Handle(IDictionary<string, object> environment, AppFunc next)
        {
            if (!(environment.TryGetValue("websocket.Accept", out var value) && value is WebSocketAccept accept))
                return next(environment);

            var requested = RequestedSubProtocols(environment);
            (IWampBinding Binding, Action<IWampConnection, IWampBinding> Accepted) match;
            lock (_gate)
            {
                match = !_open
                    ? default
                    : requested.SelectMany(p => _listeners.SelectMany(l => l.Bindings.Where(b => b.Name == p).Select(b => (b, l.Accepted))))
                        .FirstOrDefault();
            }

            if (match.Binding == null)
                return next(environment);

            accept(new Dictionary<string, object> { ["websocket.SubProtocol"] = match.Binding.Name },
                webSocket => Run(webSocket, match.Binding, match.Accepted));
            return Task.CompletedTask;
        }

        private async Task Run(IDictionary<string, object> webSocket, IWampBinding binding, Action<IWampConnection, IWampBinding> accepted)
        {
            var sendAsync = (WebSocketSendAsync)webSocket["websocket.SendAsync"];
            var receiveAsync = (WebSocketReceiveAsync)webSocket["websocket.ReceiveAsync"];
            var closeAsync = (WebSocketCloseAsync)webSocket["websocket.CloseAsync"];

            // Every message goes out as one text frame, whatever the binding, unlike WampSharp,
            // which sends binary frames for binary bindings such as MessagePack.
            var connection = new WebSocketMessageChannel(
                (bytes, ct) => sendAsync(bytes, TextMessage, true, ct),
                async (buffer, ct) =>
                {
                    var received = await receiveAsync(buffer, ct).ConfigureAwait(false);
                    return new WebSocketMessageChannel.Received
                    {
                        Close = received.Item1 == CloseMessage,
                        EndOfMessage = received.Item2,
                        Count = received.Item3
                    };
                },
                ct => closeAsync(1000, "", ct));

            lock (_gate) _connections.Add(connection);
            try
            {
                accepted(connection, binding);
                await connection.Run().ConfigureAwait(false);
            }
            finally
            {
                lock (_gate) _connections.Remove(connection);
            }
        }

        private static IEnumerable<string> RequestedSubProtocols(IDictionary<string, object> environment)
        {
            if (!(environment.TryGetValue("owin.RequestHeaders", out var value) && value is IDictionary<string, string[]> headers))
                return Enumerable.Empty<string>();

            var header = headers.FirstOrDefault(h => string.Equals(h.Key, "Sec-WebSocket-Protocol", StringComparison.OrdinalIgnoreCase));
            return (header.Value ?? new string[0])
                .SelectMany(v => v.Split(','))
                .Select(p => p.Trim())
                .Where(p => p.Length > 0)
                .ToList();
        }
    }
}
