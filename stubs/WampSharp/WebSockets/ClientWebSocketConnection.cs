// Part of the WampSharp stand-in (not served here): the client transport over the framework's
// ClientWebSocket.
using System;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using WampSharp.Core.Listener;
using WampSharp.V2.Binding;
using WampSharp.V2.Fluent;

namespace WampSharp.WebSockets
{
    /// <summary>Each Connect makes a new socket with the factory and asks for the binding's sub-protocol.</summary>
    public sealed class ClientWebSocketConnection : IControlledWampConnection
    {
        private readonly Func<ClientWebSocket> _clientWebSocketFactory;
        private readonly Uri _address;
        private readonly IWampBinding _binding;
        private WebSocketMessageChannel _current;

        public ClientWebSocketConnection(Func<ClientWebSocket> clientWebSocketFactory, Uri address, IWampBinding binding)
        {
            _clientWebSocketFactory = clientWebSocketFactory;
            _address = address;
            _binding = binding;
        }

        public event Action<JObject> MessageArrived;
        public event Action<Exception> ConnectionClosed;

        public async Task Connect()
        {
            var socket = _clientWebSocketFactory();
            socket.Options.AddSubProtocol(_binding.Name);
            try
            {
                await socket.ConnectAsync(_address, CancellationToken.None).ConfigureAwait(false);
            }
            catch
            {
                socket.Dispose();
                throw;
            }

            var channel = new WebSocketMessageChannel(
                (bytes, ct) => socket.SendAsync(bytes, WebSocketMessageType.Text, true, ct),
                async (buffer, ct) =>
                {
                    var result = await socket.ReceiveAsync(buffer, ct).ConfigureAwait(false);
                    return new WebSocketMessageChannel.Received
                    {
                        Close = result.MessageType == WebSocketMessageType.Close,
                        Count = result.Count,
                        EndOfMessage = result.EndOfMessage
                    };
                },
                async ct =>
                {
                    try
                    {
                        if (socket.State == WebSocketState.Open || socket.State == WebSocketState.CloseReceived)
                            await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", ct).ConfigureAwait(false);
                    }
                    finally
                    {
                        socket.Dispose();
                    }
                });

            // Events of an earlier socket are no longer passed on once a new one is current.
            channel.MessageArrived += m => { if (_current == channel) MessageArrived?.Invoke(m); };
            channel.ConnectionClosed += e => { if (_current == channel) ConnectionClosed?.Invoke(e); };
            Interlocked.Exchange(ref _current, channel)?.Dispose();
            _ = channel.Run();
        }

        public void Send(JObject message) => (_current ?? throw new InvalidOperationException("Not connected")).Send(message);

        public void Dispose() => _current?.Dispose();
    }
}

namespace WampSharp.V2.Fluent
{
    public static class WebSocketChannelFactoryExtensions
    {
        /// <summary>Connects to <paramref name="address"/> with sockets made by <paramref name="clientWebSocketFactory"/>.</summary>
        public static ChannelFactorySyntax.ITransportSyntax WebSocketTransport(this ChannelFactorySyntax.IRealmSyntax syntax,
            Func<ClientWebSocket> clientWebSocketFactory, Uri address)
        {
            var builder = ChannelBuilder.Of(syntax);
            builder.Transport = binding => new WampSharp.WebSockets.ClientWebSocketConnection(clientWebSocketFactory, address, binding);
            return builder;
        }
    }
}
