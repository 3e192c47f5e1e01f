// Part of the Microsoft.Owin.Host.SystemWeb stand-in: one request's OWIN environment over its HttpContext and the
// bookkeeping of where the pipeline stands between System.Web's events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace Microsoft.Owin.Host.SystemWeb
{
    using AppFunc = Func<IDictionary<string, object>, Task>;

    internal sealed class OwinRequestState
    {
        internal const string EnvironmentKey = "owin.Environment";
        private const string StateKey = "Microsoft.Owin.Host.SystemWeb.State";

        private readonly HttpContext _context;
        private readonly Dictionary<string, string[]> _responseHeaders = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> _sentHeaders = new HashSet<string>(StringComparer.Ordinal);
        private readonly List<Tuple<Action<object>, object>> _onSendingHeaders = new List<Tuple<Action<object>, object>>();
        private readonly TaskCompletionSource<object> _passedThrough = new TaskCompletionSource<object>();
        private TaskCompletionSource<object> _yielded;
        private Task _root;
        private bool _headersSending;

        private OwinRequestState(HttpContext context)
        {
            _context = context;
            Environment = new OwinEnvironment(context, this);
        }

        public IDictionary<string, object> Environment { get; }
        public bool Started { get; set; }
        public bool Completed { get; set; }
        public PendingSegment Pending { get; private set; }

        public static void Begin(HttpContext context)
        {
            var state = new OwinRequestState(context);
            context.Items[StateKey] = state;
            context.Items[EnvironmentKey] = state.Environment;
        }

        public static OwinRequestState Get(HttpContext context) => context?.Items[StateKey] as OwinRequestState;

        public static OwinRequestState FromEnvironment(IDictionary<string, object> environment)
            => (OwinRequestState)environment["Microsoft.Owin.Host.SystemWeb.State"];

        public Task Start(AppFunc app)
        {
            _yielded = new TaskCompletionSource<object>();
            _root = app(Environment);
            return _root;
        }

        public Task Resume()
        {
            var pending = Pending;
            Pending = null;
            _yielded = new TaskCompletionSource<object>();
            Complete(pending.Next(Environment), pending.Done);
            return _root;
        }

        /// <summary>True when the pipeline finished (it answered the request), false when it went on past this stage.</summary>
        public async Task<bool> WaitAsync(Task running)
        {
            var first = await Task.WhenAny(running, _yielded.Task).ConfigureAwait(false);
            if (first == running)
            {
                await running.ConfigureAwait(false);
                return true;
            }
            return false;
        }

        /// <summary>A stage marker was reached: the rest runs in a later stage; the middleware before it waits until then.</summary>
        public Task Yield(StageMarker marker, AppFunc next)
        {
            var done = new TaskCompletionSource<object>();
            Pending = new PendingSegment(marker.NextStage, next, done);
            _yielded.TrySetResult(null);
            return done.Task;
        }

        /// <summary>The end of the pipeline: the request goes on to System.Web's handler; the pipeline's callers resume when the request ends.</summary>
        public static Task PassThrough(IDictionary<string, object> environment)
        {
            var state = FromEnvironment(environment);
            state._yielded.TrySetResult(null);
            return state._passedThrough.Task;
        }

        public async Task EndAsync()
        {
            _passedThrough.TrySetResult(null);
            Pending?.Done.TrySetResult(null);
            if (_root != null)
            {
                try
                {
                    await _root.ConfigureAwait(false);
                }
                catch
                {
                    // The request has ended; what the pipeline did after it is of no more use.
                }
            }
        }

        /// <summary>Hands the response headers the pipeline set so far to System.Web (once each).</summary>
        public void Flush()
        {
            foreach (var header in _responseHeaders.ToList())
            foreach (var value in header.Value ?? new string[0])
            {
                if (!_sentHeaders.Add(header.Key + "\n" + value)) continue;
                if (header.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) _context.Response.ContentType = value;
                else if (header.Key.Equals("Location", StringComparison.OrdinalIgnoreCase)) _context.Response.RedirectLocation = value;
                else if (header.Key.Equals("Content-Length", StringComparison.OrdinalIgnoreCase)) continue; // System.Web counts the body itself
                else _context.Response.AppendHeader(header.Key, value);
            }
        }

        /// <summary>Runs the OnSendingHeaders callbacks (once) and flushes the headers: before the first body byte or when System.Web sends them.</summary>
        public void SendingHeaders()
        {
            if (_headersSending) return;
            _headersSending = true;
            foreach (var callback in Enumerable.Reverse(_onSendingHeaders))
                callback.Item1(callback.Item2);
            Flush();
        }

        private static void Complete(Task task, TaskCompletionSource<object> done)
            => task.ContinueWith(t =>
            {
                if (t.IsFaulted) done.TrySetException(t.Exception.InnerExceptions);
                else if (t.IsCanceled) done.TrySetCanceled();
                else done.TrySetResult(null);
            }, TaskContinuationOptions.ExecuteSynchronously);

        internal sealed class PendingSegment
        {
            public PendingSegment(Extensions.PipelineStage stage, AppFunc next, TaskCompletionSource<object> done)
            {
                Stage = stage;
                Next = next;
                Done = done;
            }

            public Extensions.PipelineStage Stage { get; }
            public AppFunc Next { get; }
            public TaskCompletionSource<object> Done { get; }
        }

        /// <summary>The OWIN environment of a request: owin.*/server.* keys over the HttpContext; the user and the status code are live.</summary>
        private sealed class OwinEnvironment : IDictionary<string, object>
        {
            private readonly HttpContext _context;
            private readonly Dictionary<string, object> _values = new Dictionary<string, object>(StringComparer.Ordinal);

            public OwinEnvironment(HttpContext context, OwinRequestState state)
            {
                _context = context;
                var request = context.Request;
                var pathBase = (HttpRuntime.AppDomainAppVirtualPath ?? "/").TrimEnd('/');
                var path = request.Path ?? "/";
                if (pathBase.Length > 0 && path.StartsWith(pathBase, StringComparison.OrdinalIgnoreCase)) path = path.Substring(pathBase.Length);
                if (path.Length == 0) path = "/";

                var requestHeaders = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
                foreach (string name in request.Headers)
                    if (name != null) requestHeaders[name] = request.Headers.GetValues(name);

                _values["owin.Version"] = "1.0";
                _values["owin.RequestMethod"] = request.HttpMethod;
                _values["owin.RequestScheme"] = request.Url.Scheme;
                _values["owin.RequestPathBase"] = pathBase;
                _values["owin.RequestPath"] = path;
                _values["owin.RequestQueryString"] = request.Url.Query.TrimStart('?');
                _values["owin.RequestProtocol"] = request.ServerVariables["SERVER_PROTOCOL"] ?? "HTTP/1.1";
                // The request headers here are a copy taken when the request begins, so headers
                // that System.Web changes later are not seen. The Katana host's dictionary reads
                // the request's header collection live.
                _values["owin.RequestHeaders"] = requestHeaders;
                _values["owin.RequestBody"] = new LazyStream(() => request.InputStream);
                // Here the response headers are a separate dictionary, and Flush only copies them
                // to System.Web. So headers that System.Web or its handlers set never show up in
                // it, and a header removed after a flush has already gone out. The Katana host's
                // dictionary reads and writes HttpResponse's headers directly.
                _values["owin.ResponseHeaders"] = state._responseHeaders;
                _values["owin.ResponseBody"] = new ResponseStream(context, state);
                // This token is never cancelled in this stub, whereas the Katana host signals it
                // when the client disconnects.
                _values["owin.CallCancelled"] = CancellationToken.None;
                _values["server.RemoteIpAddress"] = request.UserHostAddress;
                _values["server.RemotePort"] = request.ServerVariables["REMOTE_PORT"];
                _values["server.LocalIpAddress"] = request.ServerVariables["LOCAL_ADDR"];
                _values["server.LocalPort"] = request.ServerVariables["SERVER_PORT"];
                _values["server.IsLocal"] = request.IsLocal;
                _values["server.OnSendingHeaders"] = new Action<Action<object>, object>((callback, s) => state._onSendingHeaders.Add(Tuple.Create(callback, s)));
                _values["host.AppName"] = HttpRuntime.AppDomainAppId;
                _values["System.Web.HttpContextBase"] = new HttpContextWrapper(context);
                _values[StateKey] = state;
            }

            public object this[string key]
            {
                get => TryGetValue(key, out var value) ? value : throw new KeyNotFoundException(key);
                set
                {
                    switch (key)
                    {
                        case "server.User": _context.User = (IPrincipal)value; break;
                        case "owin.ResponseStatusCode": _context.Response.StatusCode = Convert.ToInt32(value); break;
                        case "owin.ResponseReasonPhrase": _context.Response.StatusDescription = (string)value; break;
                        default: _values[key] = value; break;
                    }
                }
            }

            public bool TryGetValue(string key, out object value)
            {
                switch (key)
                {
                    case "server.User": value = _context.User; return true;
                    case "owin.ResponseStatusCode": value = _context.Response.StatusCode; return true;
                    case "owin.ResponseReasonPhrase": value = _context.Response.StatusDescription; return true;
                    default: return _values.TryGetValue(key, out value);
                }
            }

            private IEnumerable<KeyValuePair<string, object>> All()
                => _values.Concat(new[] { "server.User", "owin.ResponseStatusCode", "owin.ResponseReasonPhrase" }
                                      .Select(k => new KeyValuePair<string, object>(k, TryGetValue(k, out var v) ? v : null)));

            public ICollection<string> Keys => All().Select(p => p.Key).ToList();
            public ICollection<object> Values => All().Select(p => p.Value).ToList();
            public int Count => _values.Count + 3;
            public bool IsReadOnly => false;
            public void Add(string key, object value) => this[key] = value;
            public void Add(KeyValuePair<string, object> item) => this[item.Key] = item.Value;
            public bool ContainsKey(string key) => TryGetValue(key, out _);
            public bool Remove(string key) => _values.Remove(key);
            public bool Remove(KeyValuePair<string, object> item) => _values.Remove(item.Key);
            public void Clear() => _values.Clear();
            public bool Contains(KeyValuePair<string, object> item) => TryGetValue(item.Key, out var v) && Equals(v, item.Value);
            public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex) => All().ToList().CopyTo(array, arrayIndex);
            public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => All().GetEnumerator();
            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }

        /// <summary>The response body: System.Web's output stream; the headers go out before the first byte.</summary>
        private sealed class ResponseStream : Stream
        {
            private readonly HttpContext _context;
            private readonly OwinRequestState _state;

            public ResponseStream(HttpContext context, OwinRequestState state)
            {
                _context = context;
                _state = state;
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                _state.SendingHeaders();
                _context.Response.OutputStream.Write(buffer, offset, count);
            }

            public override void Flush()
            {
                _state.SendingHeaders();
                _context.Response.Flush();
            }

            public override bool CanRead => false;
            public override bool CanSeek => false;
            public override bool CanWrite => true;
            public override long Length => throw new NotSupportedException();
            public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
            public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();
            public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
            public override void SetLength(long value) => throw new NotSupportedException();
        }

        /// <summary>The request body, opened on first use (System.Web reads the whole input when it is opened).</summary>
        private sealed class LazyStream : Stream
        {
            private readonly Lazy<Stream> _inner;

            public LazyStream(Func<Stream> open) => _inner = new Lazy<Stream>(open);

            public override int Read(byte[] buffer, int offset, int count) => _inner.Value.Read(buffer, offset, count);
            public override bool CanRead => true;
            public override bool CanSeek => _inner.Value.CanSeek;
            public override bool CanWrite => false;
            public override long Length => _inner.Value.Length;
            public override long Position { get => _inner.Value.Position; set => _inner.Value.Position = value; }
            public override void Flush() { }
            public override long Seek(long offset, SeekOrigin origin) => _inner.Value.Seek(offset, origin);
            public override void SetLength(long value) => throw new NotSupportedException();
            public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();
        }
    }
}
