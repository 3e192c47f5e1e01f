/*
 * Runs a loopback HTTP listener for tests. Routes are registered per method and path. A background
 * loop accepts one request at a time, records it in Requests, and answers with the matching
 * handler's Reply or a 404. Tests set routes before exercising a client and afterwards inspect the
 * recorded method, path, query, headers and body.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace ObmeDor.Tableau.Tests
{
    /// <summary>
    /// An HTTP listener on 127.0.0.1 standing in for Tableau Server: answers each request with the
    /// handler registered for its method and path, and records what it received.
    /// </summary>
    internal sealed class LocalServer : IDisposable
    {
        /// <summary>
        /// Snapshot of one request, taken before its handler runs, so requests that get errors or
        /// 404s are recorded too.
        /// </summary>
        internal sealed class Received
        {
            public string Method;
            public string Path;
            public string Query;
            public NameValueHeaders Headers;
            public string Body;
            public string ContentType;
        }

        /// <summary>
        /// Header lookups ignore case, so tests can ask for x-tableau-auth or X-XSRF-TOKEN whatever
        /// casing the client sent.
        /// </summary>
        internal sealed class NameValueHeaders : Dictionary<string, string>
        {
            public NameValueHeaders() : base(StringComparer.OrdinalIgnoreCase) { }
        }

        /// <summary>
        /// The defaults give a 200 XML reply with an empty body. A Cookie, when set, is sent as a
        /// raw Set-Cookie header with Path=/.
        /// </summary>
        internal sealed class Reply
        {
            public int Status = 200;
            public string Body = "";
            public string ContentType = "application/xml";
            public Cookie Cookie;
        }

        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<string, Func<Received, Reply>> _routes = new Dictionary<string, Func<Received, Reply>>();

        public LocalServer()
        {
            // Binding to port 0 lets the operating system pick a free port, which is read back and
            // released so the HttpListener can claim it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port;
            _listener.Prefixes.Add(Url + "/");
            _listener.Start();
            Task.Run(Serve);
        }

        public string Url { get; }

        public ConcurrentQueue<Received> Requests { get; } = new ConcurrentQueue<Received>();

        /// <summary>
        /// Routes are keyed on method plus path without the query, so one handler serves every page
        /// or filter and must read Query itself. Registering the same key again replaces the
        /// handler.
        /// </summary>
        public void On(string method, string path, Func<Received, Reply> handler) => _routes[method + " " + path] = handler;

        public void On(string method, string path, string xml) => On(method, path, _ => new Reply { Body = xml });

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                // GetContextAsync throws once Dispose stops the listener, and returning here ends
                // the loop.
                try { context = await _listener.GetContextAsync(); }
                catch (Exception) { return; }
                var request = context.Request;
                var received = new Received
                {
                    Method = request.HttpMethod,
                    Path = request.Url.AbsolutePath,
                    Query = request.Url.Query,
                    Headers = new NameValueHeaders(),
                    ContentType = request.ContentType
                };
                foreach (string name in request.Headers)
                    received.Headers[name] = request.Headers[name];
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    received.Body = reader.ReadToEnd();
                Requests.Enqueue(received);

                // Requests with no route get a 404 with an empty tsResponse body.
                var reply = _routes.TryGetValue(received.Method + " " + received.Path, out var handler)
                    ? handler(received)
                    : new Reply { Status = 404, Body = "<tsResponse xmlns='http://tableau.com/api'/>" };
                var response = context.Response;
                response.StatusCode = reply.Status;
                response.ContentType = reply.ContentType;
                if (reply.Cookie != null)
                    response.AppendHeader("Set-Cookie", reply.Cookie.Name + "=" + reply.Cookie.Value + "; Path=/");
                var bytes = Encoding.UTF8.GetBytes(reply.Body);
                // The length is set before writing, so the reply goes out with a fixed
                // Content-Length.
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
                response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Stop();
            _listener.Close();
        }
    }
}
