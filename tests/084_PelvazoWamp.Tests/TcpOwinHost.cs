/*
 * Accepts TCP connections on a free loopback port, turns each HTTP request head into an OWIN
 * environment and runs the app on it. If the app calls websocket.Accept during that run, the host
 * sends the handshake response after the app returns and hands the app's WebSocket function send,
 * receive and close delegates backed by ServerFraming. Otherwise it writes a bodiless response
 * with the app's status code and closes. Each connection is served on its own task, and every
 * request and socket shares one cancellation token that disposal cancels before stopping the
 * listener.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Pelvazo.Wamp.Tests;

/// <summary>
/// Test helper: serves an OWIN application on a loopback port, with the OWIN WebSocket extension
/// (websocket.Accept) over its own RFC 6455 framing, since Mono's HttpListener accepts no WebSockets.
/// </summary>
public sealed class TcpOwinHost : IDisposable
{
    private readonly Func<IDictionary<string, object>, Task> _app;
    /// <summary>
    /// Port 0 lets the OS choose a free port, which is read back into Port once the listener has
    /// started.
    /// </summary>
    private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
    /// <summary>
    /// Its token is the CallCancelled value for every request and socket, so disposing signals all
    /// of them at once.
    /// </summary>
    private readonly CancellationTokenSource _stop = new CancellationTokenSource();

    public TcpOwinHost(Func<IDictionary<string, object>, Task> app)
    {
        _app = app;
        _listener.Start();
        Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
        // The accept loop runs in the background; the listener is already listening, so Port can
        // be used as soon as the constructor returns.
        Task.Run(AcceptLoop);
    }

    public int Port { get; }

    private async Task AcceptLoop()
    {
        while (!_stop.IsCancellationRequested)
        {
            TcpClient client;
            // Accepting throws once Dispose stops the listener, and that ends the loop.
            try { client = await _listener.AcceptTcpClientAsync().ConfigureAwait(false); }
            catch (Exception) { return; }
            // Each client is served on its own task, so a long-lived WebSocket doesn't hold up new
            // connections.
            _ = Task.Run(() => Serve(client));
        }
    }

    private async Task Serve(TcpClient client)
    {
        try
        {
            await ServeCore(client).ConfigureAwait(false);
        }
        catch (Exception)
        {
            // A client that goes away mid-request ends only its own connection.
        }
    }

    private async Task ServeCore(TcpClient client)
    {
        using (client)
        {
            var stream = client.GetStream();
            // Reads only up to the blank line, leaving any bytes after it, such as the first
            // WebSocket frame, in the stream for the framing.
            var lines = ReadHead(stream);
            var requestLine = lines[0].Split(' ');
            var headers = lines.Skip(1).Select(l => l.Split(new[] { ':' }, 2))
                .GroupBy(p => p[0].Trim(), StringComparer.OrdinalIgnoreCase)
                .ToDictionary(g => g.Key, g => g.Select(p => p[1].Trim()).ToArray(), StringComparer.OrdinalIgnoreCase);
            // The query string is dropped so routing sees only the path: /wamp?x=1 becomes /wamp.
            var path = requestLine[1].Split('?')[0];

            Func<IDictionary<string, object>, Task> webSocketFunc = null;
            IDictionary<string, object> acceptOptions = null;
            // The response body is Stream.Null, so whatever the app writes as a body is discarded
            // and only the status code reaches the client.
            var environment = new Dictionary<string, object>
            {
                ["owin.Version"] = "1.0",
                ["owin.RequestMethod"] = requestLine[0],
                ["owin.RequestScheme"] = "http",
                ["owin.RequestPathBase"] = "",
                ["owin.RequestPath"] = path,
                ["owin.RequestHeaders"] = headers,
                ["owin.ResponseHeaders"] = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase),
                ["owin.ResponseBody"] = Stream.Null,
                ["owin.CallCancelled"] = _stop.Token,
            };
            // websocket.Accept is offered only when the request asks to upgrade to websocket.
            // Calling it just records the options and the callback; the handshake is written
            // below, after the app has returned.
            if (headers.TryGetValue("Upgrade", out var upgrade) && upgrade[0].Equals("websocket", StringComparison.OrdinalIgnoreCase))
                environment["websocket.Accept"] = new Action<IDictionary<string, object>, Func<IDictionary<string, object>, Task>>((options, func) =>
                {
                    // Null options become an empty dictionary so the subprotocol lookup below
                    // needs no null check.
                    acceptOptions = options ?? new Dictionary<string, object>();
                    webSocketFunc = func;
                });

            await _app(environment).ConfigureAwait(false);
            if (webSocketFunc == null)
            {
                // Without a status code set by the app, the response is 200.
                var status = environment.TryGetValue("owin.ResponseStatusCode", out var code) ? (int)code : 200;
                Write(stream, $"HTTP/1.1 {status} Status\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                return;
            }

            // The RFC 6455 accept value is the client's key joined with the protocol's fixed GUID,
            // hashed with SHA-1 and base64 encoded; a client that computes a different value
            // rejects the upgrade.
            var accept = Convert.ToBase64String(SHA1.Create().ComputeHash(Encoding.ASCII.GetBytes(headers["Sec-WebSocket-Key"][0] + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
            var response = "HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: " + accept + "\r\n";
            // Echoes the subprotocol the app chose in its accept options, if it chose one.
            if (acceptOptions.TryGetValue("websocket.SubProtocol", out var subProtocol) && subProtocol != null)
                response += "Sec-WebSocket-Protocol: " + subProtocol + "\r\n";
            Write(stream, response + "\r\n");

            var socket = new ServerFraming(stream);
            // The connection stays open only as long as the app's WebSocket function runs; when it
            // returns, the using block closes the client.
            await webSocketFunc(new Dictionary<string, object>
            {
                ["websocket.Version"] = "1.0",
                ["websocket.CallCancelled"] = _stop.Token,
                ["websocket.SendAsync"] = new Func<ArraySegment<byte>, int, bool, CancellationToken, Task>(socket.Send),
                ["websocket.ReceiveAsync"] = new Func<ArraySegment<byte>, CancellationToken, Task<Tuple<int, bool, int>>>(socket.Receive),
                ["websocket.CloseAsync"] = new Func<int, string, CancellationToken, Task>(socket.Close),
            }).ConfigureAwait(false);
        }
    }

    private static List<string> ReadHead(Stream stream)
    {
        var bytes = new List<byte>();
        // Stops once the last four bytes are CR LF CR LF; end of stream before that throws, and
        // Serve swallows the exception.
        while (!(bytes.Count >= 4 && bytes[bytes.Count - 4] == '\r' && bytes[bytes.Count - 3] == '\n' && bytes[bytes.Count - 2] == '\r' && bytes[bytes.Count - 1] == '\n'))
        {
            var b = stream.ReadByte();
            if (b < 0) throw new EndOfStreamException();
            bytes.Add((byte)b);
        }
        // Empty entries are removed, so the list holds the request line followed by the header
        // lines.
        return Encoding.ASCII.GetString(bytes.ToArray()).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).ToList();
    }

    private static void Write(Stream stream, string text)
    {
        var bytes = Encoding.ASCII.GetBytes(text);
        stream.Write(bytes, 0, bytes.Length);
    }

    public void Dispose()
    {
        // Cancel first so running requests and sockets see cancellation, then Stop, which makes
        // the pending accept throw and ends AcceptLoop.
        _stop.Cancel();
        _listener.Stop();
    }

    /// <summary>The server side of RFC 6455 frames: masked frames in, unmasked frames out.</summary>
    private sealed class ServerFraming
    {
        private readonly Stream _stream;
        private readonly SemaphoreSlim _writeLock = new SemaphoreSlim(1);
        /// <summary>
        /// Payload of the last data frame read, handed out across Receive calls; an empty array
        /// with offset 0 means nothing is buffered, so the first Receive reads a frame.
        /// </summary>
        private byte[] _pending = new byte[0];
        private int _pendingOffset;
        /// <summary>
        /// Opcode of the frame that started the current message, kept because continuation frames
        /// carry opcode 0.
        /// </summary>
        private int _pendingType;
        private bool _pendingFinal;
        /// <summary>
        /// Set while a sent message is unfinished, so the next Send goes out as a continuation with
        /// opcode 0.
        /// </summary>
        private bool _sendContinues;

        public ServerFraming(Stream stream)
        {
            _stream = stream;
        }

        /// <summary>
        /// Answers in the OWIN receive shape: message type, end of message and the number of bytes
        /// copied.
        /// </summary>
        public async Task<Tuple<int, bool, int>> Receive(ArraySegment<byte> buffer, CancellationToken cancellationToken)
        {
            // Frames are read only once the buffered payload is used up, so a payload larger than
            // the caller's buffer is handed out over several calls.
            while (_pendingOffset >= _pending.Length)
            {
                var head = await ReadExactly(2, cancellationToken).ConfigureAwait(false);
                var final = (head[0] & 0x80) != 0;
                var opcode = head[0] & 0x0F;
                // A length of 126 or 127 means the real length follows as a 16-bit or 64-bit
                // big-endian number; 126 followed by 0x01 0x2C gives 300.
                long length = head[1] & 0x7F;
                if (length == 126) length = BigEndian(await ReadExactly(2, cancellationToken).ConfigureAwait(false));
                else if (length == 127) length = BigEndian(await ReadExactly(8, cancellationToken).ConfigureAwait(false));
                var mask = (head[1] & 0x80) != 0 ? await ReadExactly(4, cancellationToken).ConfigureAwait(false) : null;
                var payload = await ReadExactly((int)length, cancellationToken).ConfigureAwait(false);
                if (mask != null)
                    for (var i = 0; i < payload.Length; i++) payload[i] ^= mask[i % 4];

                // A close frame is reported as type 8 with zero bytes; its payload is not passed
                // on.
                if (opcode == 8) return Tuple.Create(8, true, 0);
                // A ping is answered with a pong echoing its payload, and the loop goes on to the
                // next frame; pongs are skipped.
                if (opcode == 9) { await Frame(10, payload, true, cancellationToken).ConfigureAwait(false); continue; }
                if (opcode == 10) continue;
                // Continuation frames keep the type of the message they continue.
                if (opcode != 0) _pendingType = opcode;
                _pending = payload;
                _pendingOffset = 0;
                _pendingFinal = final;
                // An empty frame returns at once with zero bytes, since the loop condition would
                // otherwise read on to the next frame.
                if (payload.Length == 0) return Tuple.Create(_pendingType, final, 0);
            }

            var count = Math.Min(buffer.Count, _pending.Length - _pendingOffset);
            Array.Copy(_pending, _pendingOffset, buffer.Array, buffer.Offset, count);
            _pendingOffset += count;
            // End of message is reported only when the frame was final and fully handed out: a
            // final 300-byte frame read with a 256-byte buffer gives (type, false, 256) and then
            // (type, true, 44).
            return Tuple.Create(_pendingType, _pendingFinal && _pendingOffset == _pending.Length, count);
        }

        public Task Send(ArraySegment<byte> data, int messageType, bool endOfMessage, CancellationToken cancellationToken)
        {
            var opcode = _sendContinues ? 0 : messageType;
            _sendContinues = !endOfMessage;
            // Copies exactly Count bytes starting at Offset, so the frame carries only the
            // segment.
            return Frame(opcode, data.Array.Skip(data.Offset).Take(data.Count).ToArray(), endOfMessage, cancellationToken);
        }

        public Task Close(int status, string description, CancellationToken cancellationToken)
        {
            var text = Encoding.UTF8.GetBytes(description ?? "");
            // The close payload is the 2-byte big-endian status code followed by the UTF-8 reason
            // text.
            var payload = new byte[2 + text.Length];
            payload[0] = (byte)(status >> 8);
            payload[1] = (byte)status;
            text.CopyTo(payload, 2);
            return Frame(8, payload, true, cancellationToken);
        }

        private async Task Frame(int opcode, byte[] payload, bool final, CancellationToken cancellationToken)
        {
            // The FIN bit 0x80 is set on final frames and ORed with the opcode. Server frames are
            // sent unmasked, so the mask bit in the length byte stays clear.
            var head = new List<byte> { (byte)((final ? 0x80 : 0) | opcode) };
            // Short lengths fit in one byte; up to 65535 use 126 plus two bytes, so 300 becomes
            // 126, 0x01, 0x2C; longer ones use 127 plus eight bytes.
            if (payload.Length < 126) head.Add((byte)payload.Length);
            else if (payload.Length <= ushort.MaxValue) { head.Add(126); head.Add((byte)(payload.Length >> 8)); head.Add((byte)payload.Length); }
            else { head.Add(127); for (var i = 7; i >= 0; i--) head.Add((byte)((long)payload.Length >> (8 * i))); }
            var frame = head.Concat(payload).ToArray();
            // The lock keeps a frame from a send and a pong sent by Receive from interleaving on
            // the stream.
            await _writeLock.WaitAsync(cancellationToken).ConfigureAwait(false);
            try { await _stream.WriteAsync(frame, 0, frame.Length, cancellationToken).ConfigureAwait(false); }
            finally { _writeLock.Release(); }
        }

        private async Task<byte[]> ReadExactly(int count, CancellationToken cancellationToken)
        {
            var bytes = new byte[count];
            var read = 0;
            while (read < count)
            {
                var n = await _stream.ReadAsync(bytes, read, count - read, cancellationToken).ConfigureAwait(false);
                // Zero bytes means the peer closed the connection; the exception ends the pending
                // receive.
                if (n == 0) throw new EndOfStreamException();
                read += n;
            }
            return bytes;
        }

        /// <summary>
        /// Folds the bytes most significant first: 0x01 0x2C gives 1 × 256 + 44 = 300.
        /// </summary>
        private static long BigEndian(byte[] bytes) => bytes.Aggregate(0L, (value, b) => (value << 8) | b);
    }
}
