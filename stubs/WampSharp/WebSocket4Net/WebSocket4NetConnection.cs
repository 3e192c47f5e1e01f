// Part of the WampSharp stand-in (not served here): the client transport over WebSocket4Net, for
// platforms whose framework has no client WebSocket.
using System;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using WampSharp.Core.Listener;
using WampSharp.V2.Binding;
using WampSharp.V2.Fluent;
using WebSocket = global::WebSocket4Net.WebSocket;

namespace WampSharp.WebSocket4Net
{
    /// <summary>The transport is WebSocket4Net; the serialization comes next.</summary>
    public interface IWebSocket4NetTransportSyntax : ChannelFactorySyntax.ITransportSyntax
    {
    }

    /// <summary>Each Connect makes a new socket with the factory, which gets the binding's sub-protocol.</summary>
    public sealed class WebSocket4NetConnection : IControlledWampConnection
    {
        private readonly Func<string, WebSocket> _webSocketFactory;
        private readonly IWampBinding _binding;
        private Socket _current;

        public WebSocket4NetConnection(Func<string, WebSocket> webSocketFactory, IWampBinding binding)
        {
            _webSocketFactory = webSocketFactory;
            _binding = binding;
        }

        public event Action<JObject> MessageArrived;
        public event Action<Exception> ConnectionClosed;

        public Task Connect()
        {
            var socket = new Socket(this, _webSocketFactory(_binding.Name));
            Interlocked.Exchange(ref _current, socket)?.Close();
            return socket.Open();
        }

        public void Send(JObject message) => (_current ?? throw new InvalidOperationException("Not connected")).Send(message);

        public void Dispose() => _current?.Close();

        private sealed class Socket
        {
            private readonly WebSocket4NetConnection _owner;
            private readonly WebSocket _webSocket;
            private readonly TaskCompletionSource<bool> _opened = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            private int _ended;

            public Socket(WebSocket4NetConnection owner, WebSocket webSocket)
            {
                _owner = owner;
                _webSocket = webSocket;
                _webSocket.Opened += (s, e) => _opened.TrySetResult(true);
                _webSocket.MessageReceived += (s, e) =>
                {
                    if (_owner._current == this)
                        _owner.MessageArrived?.Invoke(WampMessages.Parse(e.Message));
                };
                _webSocket.Error += (s, e) =>
                {
                    if (!_opened.TrySetException(e.Exception))
                        End(e.Exception);
                };
                _webSocket.Closed += (s, e) =>
                {
                    _opened.TrySetException(new InvalidOperationException("The WebSocket closed while opening"));
                    End(null);
                };
            }

            public Task Open()
            {
                _webSocket.Open();
                return _opened.Task;
            }

            public void Send(JObject message)
            {
                if (Volatile.Read(ref _ended) != 0)
                    throw new InvalidOperationException("The connection is closed");
                _webSocket.Send(WampMessages.Serialize(message));
            }

            public void Close()
            {
                try
                {
                    _webSocket.Close();
                }
                finally
                {
                    End(null);
                }
            }

            private void End(Exception error)
            {
                if (Interlocked.Exchange(ref _ended, 1) != 0)
                    return;
                if (_owner._current == this)
                    _owner.ConnectionClosed?.Invoke(error);
            }
        }
    }
}

namespace WampSharp.V2.Fluent
{
    public static class WebSocket4NetChannelFactoryExtensions
    {
        /// <summary>Connects with the WebSocket4Net sockets the factory makes for a sub-protocol.</summary>
        public static WampSharp.WebSocket4Net.IWebSocket4NetTransportSyntax WebSocket4NetTransport(this ChannelFactorySyntax.IRealmSyntax syntax,
            Func<string, global::WebSocket4Net.WebSocket> webSocketFactory)
        {
            var builder = ChannelBuilder.Of(syntax);
            builder.Transport = binding => new WampSharp.WebSocket4Net.WebSocket4NetConnection(webSocketFactory, binding);
            return builder;
        }
    }
}
