// Stand-in for the ASP.NET SignalR 2 server's connections and transport (the package can't be had here), written
// from the callers: MapSignalR answers the SignalR 2 client protocol (negotiate, connect, start, poll, send, ping,
// abort) over long polling, the transport Mono's System.Web can serve; hub methods are called by name with JSON
// arguments, and hub contexts' client calls are queued for each connection's next poll.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;
using Microsoft.AspNet.SignalR.Infrastructure;
using Microsoft.Owin;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Microsoft.AspNet.SignalR.Transports
{
    public sealed class Connection
    {
        private readonly object _sync = new object();
        private readonly List<object> _messages = new List<object>();
        private TaskCompletionSource<bool> _waiting = new TaskCompletionSource<bool>();
        private long _cursor;

        public Connection(string id, string userName)
        {
            Id = id;
            UserName = userName;
        }

        public string Id { get; }
        public string UserName { get; }
        public ConcurrentDictionary<string, byte> Groups { get; } = new ConcurrentDictionary<string, byte>();
        public DateTime LastSeenUtc { get; set; } = DateTime.UtcNow;

        public void Enqueue(object message)
        {
            TaskCompletionSource<bool> waiting;
            lock (_sync)
            {
                _messages.Add(message);
                _cursor++;
                waiting = _waiting;
            }
            waiting.TrySetResult(true);
        }

        /// <summary>The messages queued since the last poll, waiting up to <paramref name="timeout"/> for one.</summary>
        public async Task<(long Cursor, object[] Messages)> PollAsync(TimeSpan timeout)
        {
            Task wait;
            lock (_sync)
            {
                if (_messages.Count == 0)
                {
                    _waiting = new TaskCompletionSource<bool>();
                    wait = _waiting.Task;
                }
                else wait = Task.CompletedTask;
            }
            await Task.WhenAny(wait, Task.Delay(timeout)).ConfigureAwait(false);
            lock (_sync)
            {
                var messages = _messages.ToArray();
                _messages.Clear();
                return (_cursor, messages);
            }
        }
    }

    public sealed class ConnectionStore
    {
        private readonly ConcurrentDictionary<string, Connection> _connections = new ConcurrentDictionary<string, Connection>();

        public ConnectionStore(IDependencyResolver resolver) => Resolver = resolver;

        public IDependencyResolver Resolver { get; }
        public IEnumerable<Connection> Connections => _connections.Values;
        public Connection Find(string id) => id != null && _connections.TryGetValue(id, out var c) ? c : null;
        public Connection Add(Connection connection) => _connections[connection.Id] = connection;
        public void Remove(string id) => _connections.TryRemove(id, out _);
    }

    /// <summary>The SignalR endpoint (under the mapped path) speaking the long-polling transport.</summary>
    internal sealed class LongPollingEndpoint
    {
        private static readonly TimeSpan PollTimeout = TimeSpan.FromSeconds(20);
        private readonly HubConfiguration _configuration;

        public LongPollingEndpoint(HubConfiguration configuration) => _configuration = configuration;

        private IDependencyResolver Resolver => _configuration.Resolver ?? GlobalHost.DependencyResolver;
        private ConnectionStore Store => Resolver.Resolve<ConnectionStore>();
        private JsonSerializer Serializer => Resolver.Resolve<JsonSerializer>() ?? JsonSerializer.CreateDefault();

        public async Task Invoke(IOwinContext context)
        {
            var path = context.Request.Path.Value?.TrimEnd('/') ?? "";
            var query = context.Request.Query;
            switch (path)
            {
                case "/negotiate":
                    // The token and the connection id are the same string here. SignalR 2 instead
                    // hands out a protected token built from the connection id and the user's
                    // name, and checks it on every request.
                    var id = Guid.NewGuid().ToString("D");
                    Store.Add(new Connection(id, context.Request.User?.Identity?.Name));
                    await Json(context, new Dictionary<string, object>
                    {
                        ["Url"] = context.Request.PathBase.Value,
                        ["ConnectionToken"] = id,
                        ["ConnectionId"] = id,
                        ["KeepAliveTimeout"] = null,
                        ["DisconnectTimeout"] = 30.0,
                        ["ConnectionTimeout"] = PollTimeout.TotalSeconds,
                        ["TryWebSockets"] = false,
                        ["ProtocolVersion"] = "1.5",
                        ["TransportConnectTimeout"] = 5.0,
                        ["LongPollDelay"] = 0.0,
                    }).ConfigureAwait(false);
                    return;
                case "/ping":
                    await Json(context, new { Response = "pong" }).ConfigureAwait(false);
                    return;
            }

            var connection = Store.Find(query["connectionToken"]);
            if (connection == null || !string.Equals(query["transport"], "longPolling", StringComparison.OrdinalIgnoreCase))
            {
                context.Response.StatusCode = 400;
                await context.Response.WriteAsync(connection == null ? "Unrecognized connection token." : "Only the longPolling transport is served.").ConfigureAwait(false);
                return;
            }
            // This endpoint only stamps LastSeenUtc; it never ends a connection that goes quiet.
            // SignalR 2 ends such a connection once the disconnect timeout passes and calls
            // OnDisconnected(false) on its hubs.
            connection.LastSeenUtc = DateTime.UtcNow;

            switch (path)
            {
                case "/connect":
                    await CallHubs(connection, query["connectionData"], context, hub => hub.OnConnected()).ConfigureAwait(false);
                    await Json(context, new { C = "0", S = 1, M = new object[0] }).ConfigureAwait(false);
                    return;
                case "/reconnect":
                    await CallHubs(connection, query["connectionData"], context, hub => hub.OnReconnected()).ConfigureAwait(false);
                    await Json(context, new { C = "0", M = new object[0] }).ConfigureAwait(false);
                    return;
                case "/start":
                    await Json(context, new { Response = "started" }).ConfigureAwait(false);
                    return;
                case "/poll":
                    var (cursor, messages) = await connection.PollAsync(PollTimeout).ConfigureAwait(false);
                    await Json(context, new { C = cursor.ToString(), M = messages }).ConfigureAwait(false);
                    return;
                case "/send":
                    var form = await context.Request.ReadFormAsync().ConfigureAwait(false);
                    await Json(context, await Send(connection, form["data"], context).ConfigureAwait(false)).ConfigureAwait(false);
                    return;
                case "/abort":
                    Store.Remove(connection.Id);
                    await CallHubs(connection, query["connectionData"], context, hub => hub.OnDisconnected(true)).ConfigureAwait(false);
                    return;
                default:
                    context.Response.StatusCode = 404;
                    return;
            }
        }

        private async Task<object> Send(Connection connection, string data, IOwinContext context)
        {
            var invocation = JObject.Parse(data ?? "{}");
            var callId = (string)invocation["I"];
            try
            {
                var hubType = FindHub((string)invocation["H"]) ?? throw new InvalidOperationException("'" + invocation["H"] + "' Hub could not be resolved.");
                var methodName = (string)invocation["M"];
                var args = (invocation["A"] as JArray ?? new JArray()).ToArray();
                var method = hubType.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                                    .FirstOrDefault(m => string.Equals(m.Name, methodName, StringComparison.OrdinalIgnoreCase) && m.GetParameters().Length == args.Length && m.DeclaringType != typeof(Hub) && m.DeclaringType != typeof(object))
                             ?? throw new InvalidOperationException("'" + methodName + "' method could not be resolved on hub '" + invocation["H"] + "'.");
                var serializer = Serializer;
                var arguments = method.GetParameters().Select((p, i) => args[i].ToObject(p.ParameterType, serializer)).ToArray();

                using (var hub = CreateHub(hubType, connection, context))
                {
                    var result = method.Invoke(hub, arguments);
                    if (result is Task task)
                    {
                        await task.ConfigureAwait(false);
                        var resultProperty = task.GetType().GetProperty("Result");
                        result = task.GetType().IsGenericType ? resultProperty?.GetValue(task) : null;
                    }
                    return new Dictionary<string, object> { ["I"] = callId, ["R"] = result };
                }
            }
            catch (Exception e)
            {
                var error = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                return new Dictionary<string, object> { ["I"] = callId, ["E"] = _configuration.EnableDetailedErrors ? error.Message : "There was an error invoking Hub method." };
            }
        }

        private async Task CallHubs(Connection connection, string connectionData, IOwinContext context, Func<Hub, Task> call)
        {
            var names = string.IsNullOrEmpty(connectionData) ? new string[0] : JArray.Parse(connectionData).Select(h => (string)h["name"] ?? (string)h["Name"]).ToArray();
            foreach (var hubType in names.Select(FindHub).Where(t => t != null))
                using (var hub = CreateHub(hubType, connection, context))
                    await call(hub).ConfigureAwait(false);
        }

        private Type FindHub(string name)
            => Resolver.Resolve<IAssemblyLocator>().GetAssemblies()
                       .SelectMany(a =>
                       {
                           try { return a.GetTypes(); }
                           catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
                       })
                       .FirstOrDefault(t => typeof(Hub).IsAssignableFrom(t) && !t.IsAbstract && string.Equals(HubDescriptor.NameOf(t), name, StringComparison.OrdinalIgnoreCase));

        private Hub CreateHub(Type hubType, Connection connection, IOwinContext context)
        {
            var hub = (Hub)(Resolver.GetService(hubType) ?? Activator.CreateInstance(hubType));
            hub.Context = new HubCallerContext(connection.Id, context.Request.User);
            hub.Clients = new HubConnectionContext(HubDescriptor.NameOf(hubType), Store, connection.Id);
            hub.Groups = new GroupManager(Store);
            return hub;
        }

        private async Task Json(IOwinContext context, object value)
        {
            var text = new StringBuilder();
            using (var writer = new StringWriter(text)) Serializer.Serialize(writer, value);
            context.Response.ContentType = "application/json; charset=UTF-8";
            await context.Response.WriteAsync(text.ToString()).ConfigureAwait(false);
        }
    }
}

namespace Owin
{
    using Microsoft.AspNet.SignalR.Transports;

    public static class OwinExtensions
    {
        public static IAppBuilder MapSignalR(this IAppBuilder builder) => builder.MapSignalR("/signalr", new HubConfiguration());
        public static IAppBuilder MapSignalR(this IAppBuilder builder, HubConfiguration configuration) => builder.MapSignalR("/signalr", configuration);

        public static IAppBuilder MapSignalR(this IAppBuilder builder, string path, HubConfiguration configuration)
            => builder.Map(path, branch => branch.RunSignalR(configuration));

        public static void RunSignalR(this IAppBuilder builder, HubConfiguration configuration)
        {
            var endpoint = new LongPollingEndpoint(configuration);
            builder.Run(endpoint.Invoke);
        }
    }
}
