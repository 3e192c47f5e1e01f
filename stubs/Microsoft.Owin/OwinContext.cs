// Stand-in for Microsoft.Owin's context, request and response (the package can't be had here), written from the
// callers: typed views over the OWIN environment dictionary (owin.* keys of the OWIN 1.0 specification).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Owin.Security;

namespace Microsoft.Owin
{
    public interface IOwinContext
    {
        IOwinRequest Request { get; }
        IOwinResponse Response { get; }
        IAuthenticationManager Authentication { get; }
        IDictionary<string, object> Environment { get; }
        System.IO.TextWriter TraceOutput { get; set; }
        T Get<T>(string key);
        IOwinContext Set<T>(string key, T value);
    }

    public class OwinContext : IOwinContext
    {
        public OwinContext() : this(new Dictionary<string, object>(StringComparer.Ordinal))
        {
            Environment["owin.RequestHeaders"] = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
            Environment["owin.ResponseHeaders"] = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
            Environment["owin.RequestBody"] = Stream.Null;
            // The response body is a MemoryStream in this stub, so written bytes can be read back;
            // Microsoft.Owin's parameterless OwinContext sets the response body to Stream.Null,
            // which discards writes.
            Environment["owin.ResponseBody"] = new MemoryStream();
        }

        public OwinContext(IDictionary<string, object> environment)
        {
            Environment = environment ?? throw new ArgumentNullException(nameof(environment));
            Request = new OwinRequest(environment);
            Response = new OwinResponse(environment);
        }

        public IOwinRequest Request { get; }
        public IOwinResponse Response { get; }
        public IAuthenticationManager Authentication => new AuthenticationManager(this);
        public IDictionary<string, object> Environment { get; }

        public TextWriter TraceOutput
        {
            get => Get<TextWriter>("host.TraceOutput");
            set => Set("host.TraceOutput", value);
        }

        public T Get<T>(string key) => Environment.TryGetValue(key, out var value) && value is T t ? t : default;

        public IOwinContext Set<T>(string key, T value)
        {
            Environment[key] = value;
            return this;
        }
    }

    public interface IOwinRequest
    {
        IDictionary<string, object> Environment { get; }
        IOwinContext Context { get; }
        string Method { get; set; }
        string Scheme { get; set; }
        bool IsSecure { get; }
        HostString Host { get; set; }
        PathString PathBase { get; set; }
        PathString Path { get; set; }
        QueryString QueryString { get; set; }
        IReadableStringCollection Query { get; }
        Uri Uri { get; }
        string Protocol { get; set; }
        IHeaderDictionary Headers { get; }
        RequestCookieCollection Cookies { get; }
        string ContentType { get; set; }
        string Accept { get; set; }
        string CacheControl { get; set; }
        string MediaType { get; set; }
        string RemoteIpAddress { get; set; }
        int? RemotePort { get; set; }
        string LocalIpAddress { get; set; }
        int? LocalPort { get; set; }
        Stream Body { get; set; }
        CancellationToken CallCancelled { get; set; }
        IPrincipal User { get; set; }
        Task<IFormCollection> ReadFormAsync();
        T Get<T>(string key);
        IOwinRequest Set<T>(string key, T value);
    }

    public class OwinRequest : IOwinRequest
    {
        public OwinRequest() : this(new OwinContext().Environment)
        {
        }

        public OwinRequest(IDictionary<string, object> environment) => Environment = environment ?? throw new ArgumentNullException(nameof(environment));

        public IDictionary<string, object> Environment { get; }
        public IOwinContext Context => new OwinContext(Environment);

        public string Method { get => Get<string>("owin.RequestMethod"); set => Set("owin.RequestMethod", value); }
        public string Scheme { get => Get<string>("owin.RequestScheme"); set => Set("owin.RequestScheme", value); }
        public bool IsSecure => string.Equals(Scheme, "https", StringComparison.OrdinalIgnoreCase);

        public HostString Host
        {
            get
            {
                var host = Headers["Host"];
                if (!string.IsNullOrWhiteSpace(host)) return new HostString(host);
                var local = LocalIpAddress ?? "localhost";
                return new HostString(LocalPort.HasValue ? local + ":" + LocalPort.Value.ToString(CultureInfo.InvariantCulture) : local);
            }
            set => Headers.Set("Host", value.Value);
        }

        public PathString PathBase { get => new PathString(Get<string>("owin.RequestPathBase")); set => Set("owin.RequestPathBase", value.Value); }
        public PathString Path { get => new PathString(Get<string>("owin.RequestPath")); set => Set("owin.RequestPath", value.Value); }
        public QueryString QueryString { get => new QueryString(Get<string>("owin.RequestQueryString")); set => Set("owin.RequestQueryString", value.Value); }
        /// <summary>
        /// Parses the query text on every read and returns a new collection in this stub, unlike
        /// Microsoft.Owin, which caches the parsed dictionary in the environment and reuses it
        /// until the query string text changes.
        /// </summary>
        public IReadableStringCollection Query => new ReadableStringCollection(OwinHelpers.ParseQuery(Get<string>("owin.RequestQueryString")));

        public Uri Uri => new Uri(Scheme + "://" + Host + (PathBase + Path) + QueryString);

        public string Protocol { get => Get<string>("owin.RequestProtocol"); set => Set("owin.RequestProtocol", value); }
        public IHeaderDictionary Headers => new HeaderDictionary(Get<IDictionary<string, string[]>>("owin.RequestHeaders"));
        /// <summary>
        /// Parses the Cookie header on every read in this stub, unlike Microsoft.Owin, which caches
        /// the parsed cookies in the environment and reparses them only when the header text
        /// changes.
        /// </summary>
        public RequestCookieCollection Cookies => new RequestCookieCollection(OwinHelpers.ParseCookies(Headers["Cookie"]));
        public string ContentType { get => Headers["Content-Type"]; set => Headers.Set("Content-Type", value); }
        public string Accept { get => Headers["Accept"]; set => Headers.Set("Accept", value); }
        public string CacheControl { get => Headers["Cache-Control"]; set => Headers.Set("Cache-Control", value); }
        public string MediaType { get => ContentType?.Split(';')[0].Trim(); set => ContentType = value; }
        public string RemoteIpAddress { get => Get<string>("server.RemoteIpAddress"); set => Set("server.RemoteIpAddress", value); }
        public int? RemotePort { get => ParsePort(Get<string>("server.RemotePort")); set => Set("server.RemotePort", value?.ToString(CultureInfo.InvariantCulture)); }
        public string LocalIpAddress { get => Get<string>("server.LocalIpAddress"); set => Set("server.LocalIpAddress", value); }
        public int? LocalPort { get => ParsePort(Get<string>("server.LocalPort")); set => Set("server.LocalPort", value?.ToString(CultureInfo.InvariantCulture)); }
        public Stream Body { get => Get<Stream>("owin.RequestBody"); set => Set("owin.RequestBody", value); }
        public CancellationToken CallCancelled { get => Get<CancellationToken>("owin.CallCancelled"); set => Set("owin.CallCancelled", value); }

        public IPrincipal User
        {
            get => Get<IPrincipal>("server.User");
            set => Set("server.User", value);
        }

        public async Task<IFormCollection> ReadFormAsync()
        {
            if (Get<IFormCollection>("Microsoft.Owin.Form#collection") is { } form) return form;
            string text;
            using (var reader = new StreamReader(Body ?? Stream.Null, Encoding.UTF8, true, 4096, leaveOpen: true))
                text = await reader.ReadToEndAsync().ConfigureAwait(false);
            form = new FormCollection(OwinHelpers.ParseQuery(text));
            Set("Microsoft.Owin.Form#collection", form);
            return form;
        }

        public T Get<T>(string key) => Environment.TryGetValue(key, out var value) && value is T t ? t : default;

        public IOwinRequest Set<T>(string key, T value)
        {
            Environment[key] = value;
            return this;
        }

        private static int? ParsePort(string value) => int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var port) ? port : (int?)null;
    }

    public interface IOwinResponse
    {
        IDictionary<string, object> Environment { get; }
        IOwinContext Context { get; }
        int StatusCode { get; set; }
        string ReasonPhrase { get; set; }
        string Protocol { get; set; }
        IHeaderDictionary Headers { get; }
        ResponseCookieCollection Cookies { get; }
        long? ContentLength { get; set; }
        string ContentType { get; set; }
        DateTimeOffset? Expires { get; set; }
        string ETag { get; set; }
        Stream Body { get; set; }
        void OnSendingHeaders(Action<object> callback, object state);
        void Redirect(string location);
        void Write(string text);
        void Write(byte[] data);
        void Write(byte[] data, int offset, int count);
        Task WriteAsync(string text);
        Task WriteAsync(string text, CancellationToken token);
        Task WriteAsync(byte[] data);
        Task WriteAsync(byte[] data, CancellationToken token);
        Task WriteAsync(byte[] data, int offset, int count, CancellationToken token);
        T Get<T>(string key);
        IOwinResponse Set<T>(string key, T value);
    }

    public class OwinResponse : IOwinResponse
    {
        public OwinResponse() : this(new OwinContext().Environment)
        {
        }

        public OwinResponse(IDictionary<string, object> environment) => Environment = environment ?? throw new ArgumentNullException(nameof(environment));

        public IDictionary<string, object> Environment { get; }
        public IOwinContext Context => new OwinContext(Environment);

        public int StatusCode { get => Environment.TryGetValue("owin.ResponseStatusCode", out var code) && code is int c ? c : 200; set => Set("owin.ResponseStatusCode", value); }
        public string ReasonPhrase { get => Get<string>("owin.ResponseReasonPhrase"); set => Set("owin.ResponseReasonPhrase", value); }
        public string Protocol { get => Get<string>("owin.ResponseProtocol"); set => Set("owin.ResponseProtocol", value); }
        public IHeaderDictionary Headers => new HeaderDictionary(Get<IDictionary<string, string[]>>("owin.ResponseHeaders"));
        public ResponseCookieCollection Cookies => new ResponseCookieCollection(Headers);

        public long? ContentLength
        {
            get => long.TryParse(Headers["Content-Length"], NumberStyles.Integer, CultureInfo.InvariantCulture, out var length) ? length : (long?)null;
            set => Headers.Set("Content-Length", value?.ToString(CultureInfo.InvariantCulture));
        }

        public string ContentType { get => Headers["Content-Type"]; set => Headers.Set("Content-Type", value); }

        public DateTimeOffset? Expires
        {
            get => DateTimeOffset.TryParse(Headers["Expires"], CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var e) ? e : (DateTimeOffset?)null;
            set => Headers.Set("Expires", value?.ToString("r", CultureInfo.InvariantCulture));
        }

        public string ETag { get => Headers["ETag"]; set => Headers.Set("ETag", value); }
        public Stream Body { get => Get<Stream>("owin.ResponseBody"); set => Set("owin.ResponseBody", value); }

        public void OnSendingHeaders(Action<object> callback, object state)
        {
            if (!(Get<Action<Action<object>, object>>("server.OnSendingHeaders") is { } register))
                throw new NotSupportedException("The host doesn't offer server.OnSendingHeaders");
            register(callback, state);
        }

        public void Redirect(string location)
        {
            StatusCode = 302;
            Headers.Set("Location", location);
        }

        public void Write(string text) => Write(Encoding.UTF8.GetBytes(text));
        public void Write(byte[] data) => Write(data, 0, data.Length);
        public void Write(byte[] data, int offset, int count) => Body.Write(data, offset, count);
        public Task WriteAsync(string text) => WriteAsync(text, CancellationToken.None);
        public Task WriteAsync(string text, CancellationToken token) => WriteAsync(Encoding.UTF8.GetBytes(text), token);
        public Task WriteAsync(byte[] data) => WriteAsync(data, CancellationToken.None);
        public Task WriteAsync(byte[] data, CancellationToken token) => WriteAsync(data, 0, data.Length, token);
        public Task WriteAsync(byte[] data, int offset, int count, CancellationToken token) => Body.WriteAsync(data, offset, count, token);

        public T Get<T>(string key) => Environment.TryGetValue(key, out var value) && value is T t ? t : default;

        public IOwinResponse Set<T>(string key, T value)
        {
            Environment[key] = value;
            return this;
        }
    }

    /// <summary>Base of middleware written against the typed context; <see cref="Next"/> is the rest of the pipeline.</summary>
    public abstract class OwinMiddleware
    {
        protected OwinMiddleware(OwinMiddleware next) => Next = next;

        protected OwinMiddleware Next { get; set; }

        public abstract Task Invoke(IOwinContext context);
    }

    /// <summary>Names the class whose Configuration(IAppBuilder) method builds the application's OWIN pipeline.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class OwinStartupAttribute : Attribute
    {
        public OwinStartupAttribute(Type startupType) : this(string.Empty, startupType, string.Empty)
        {
        }

        public OwinStartupAttribute(string friendlyName, Type startupType) : this(friendlyName, startupType, string.Empty)
        {
        }

        public OwinStartupAttribute(Type startupType, string methodName) : this(string.Empty, startupType, methodName)
        {
        }

        public OwinStartupAttribute(string friendlyName, Type startupType, string methodName)
        {
            FriendlyName = friendlyName;
            StartupType = startupType;
            MethodName = methodName;
        }

        public string FriendlyName { get; }
        public Type StartupType { get; }
        public string MethodName { get; }
    }
}
