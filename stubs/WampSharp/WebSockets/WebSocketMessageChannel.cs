// Part of the WampSharp stand-in (not served here): one live WebSocket carrying protocol messages as
// text messages; used by the client's native WebSocket transport and the router's OWIN transport.
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using WampSharp.Core.Listener;

namespace WampSharp.WebSockets
{
    internal sealed class WebSocketMessageChannel : IWampConnection
    {
        /// <summary>What a receive gave: the close message, or a part of a text message.</summary>
        public struct Received
        {
            public bool Close;
            public int Count;
            public bool EndOfMessage;
        }

        private readonly Func<ArraySegment<byte>, CancellationToken, Task> _sendText;
        private readonly Func<ArraySegment<byte>, CancellationToken, Task<Received>> _receive;
        private readonly Func<CancellationToken, Task> _close;
        private readonly CancellationTokenSource _stop = new CancellationTokenSource();
        private readonly object _sendGate = new object();
        private Task _sends = Task.CompletedTask;
        private int _closing;
        private int _ended;

        public WebSocketMessageChannel(Func<ArraySegment<byte>, CancellationToken, Task> sendText,
            Func<ArraySegment<byte>, CancellationToken, Task<Received>> receive,
            Func<CancellationToken, Task> close)
        {
            _sendText = sendText;
            _receive = receive;
            _close = close;
        }

        public event Action<JObject> MessageArrived;
        public event Action<Exception> ConnectionClosed;

        public void Send(JObject message)
        {
            if (Volatile.Read(ref _closing) != 0)
                throw new InvalidOperationException("The connection is closed");

            var bytes = new ArraySegment<byte>(Encoding.UTF8.GetBytes(WampMessages.Serialize(message)));
            // A WebSocket takes one send at a time: each waits for the one before.
            lock (_sendGate)
                _sends = _sends.ContinueWith(async _ =>
                {
                    try
                    {
                        await _sendText(bytes, _stop.Token).ConfigureAwait(false);
                    }
                    catch (Exception e)
                    {
                        End(e);
                    }
                }, TaskScheduler.Default).Unwrap();
        }

        /// <summary>Receives until the socket closes; completes when the connection has ended.</summary>
        public async Task Run()
        {
            var buffer = new byte[16 * 1024];
            var message = new MemoryStream();
            try
            {
                while (true)
                {
                    var received = await _receive(new ArraySegment<byte>(buffer), _stop.Token).ConfigureAwait(false);
                    if (received.Close)
                        break;

                    message.Write(buffer, 0, received.Count);
                    if (!received.EndOfMessage)
                        continue;

                    var text = Encoding.UTF8.GetString(message.GetBuffer(), 0, (int)message.Length);
                    message.SetLength(0);
                    MessageArrived?.Invoke(WampMessages.Parse(text));
                }

                // The other end closed: answer its close, then end.
                await CloseSocket().ConfigureAwait(false);
                End(null);
            }
            catch (Exception e)
            {
                End(Volatile.Read(ref _closing) != 0 ? null : e);
            }
        }

        /// <summary>Closes after the messages already sent.</summary>
        public void Dispose()
        {
            Task sends;
            lock (_sendGate) sends = _sends;
            sends.ContinueWith(_ => CloseSocket(), TaskScheduler.Default).Unwrap()
                .ContinueWith(_ => End(null), TaskScheduler.Default);
        }

        private async Task CloseSocket()
        {
            if (Interlocked.Exchange(ref _closing, 1) != 0)
                return;
            try
            {
                using (var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(5)))
                    await _close(timeout.Token).ConfigureAwait(false);
            }
            catch (Exception)
            {
                // The socket is given up below either way.
            }
        }

        private void End(Exception error)
        {
            if (Interlocked.Exchange(ref _ended, 1) != 0)
                return;
            Volatile.Write(ref _closing, 1);
            _stop.Cancel();
            ConnectionClosed?.Invoke(error);
        }
    }
}
