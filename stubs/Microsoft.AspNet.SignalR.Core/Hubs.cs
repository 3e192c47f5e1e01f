// Stand-in for the ASP.NET SignalR 2 server's hub API (the package can't be had here), written from the callers:
// the global host with its dependency resolver, hubs, hub contexts (Clients.All.method(...) and kin) and the
// assembly locator that finds the hubs.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR.Hubs;
using Microsoft.AspNet.SignalR.Infrastructure;
using Microsoft.AspNet.SignalR.Transports;
using Newtonsoft.Json;

namespace Microsoft.AspNet.SignalR
{
    public interface IDependencyResolver : IDisposable
    {
        object GetService(Type serviceType);
        IEnumerable<object> GetServices(Type serviceType);
        void Register(Type serviceType, Func<object> activator);
        void Register(Type serviceType, IEnumerable<Func<object>> activators);
    }

    /// <summary>Services by type: the last registration of a type wins; the server's own services are registered first.</summary>
    public class DefaultDependencyResolver : IDependencyResolver
    {
        private readonly ConcurrentDictionary<Type, IList<Func<object>>> _resolvers = new ConcurrentDictionary<Type, IList<Func<object>>>();

        public DefaultDependencyResolver()
        {
            var connections = new Lazy<ConnectionStore>(() => new ConnectionStore(this));
            Register(typeof(ConnectionStore), () => connections.Value);
            var manager = new Lazy<ConnectionManager>(() => new ConnectionManager(connections.Value));
            Register(typeof(IConnectionManager), () => manager.Value);
            // The assembly list is taken once, at the first request for the locator, so assemblies
            // loaded later are never returned; SignalR's default locator asks the app domain on
            // every call.
            var locator = new Lazy<IAssemblyLocator>(() => new EnumerableOfAssemblyLocator(AppDomain.CurrentDomain.GetAssemblies()));
            Register(typeof(IAssemblyLocator), () => locator.Value);
            Register(typeof(JsonSerializer), () => JsonSerializer.CreateDefault());
        }

        public virtual object GetService(Type serviceType)
            => _resolvers.TryGetValue(serviceType, out var activators) && activators.Count > 0 ? activators[activators.Count - 1]() : null;

        public virtual IEnumerable<object> GetServices(Type serviceType)
            => _resolvers.TryGetValue(serviceType, out var activators) ? activators.Select(a => a()).ToList() : Enumerable.Empty<object>();

        public virtual void Register(Type serviceType, Func<object> activator) => _resolvers[serviceType] = new List<Func<object>> { activator };
        public virtual void Register(Type serviceType, IEnumerable<Func<object>> activators) => _resolvers[serviceType] = activators.ToList();

        public void Dispose()
        {
        }
    }

    public static class DependencyResolverExtensions
    {
        public static T Resolve<T>(this IDependencyResolver resolver) => (T)resolver.GetService(typeof(T));
    }

    public static class GlobalHost
    {
        private static readonly Lazy<IDependencyResolver> DefaultResolver = new Lazy<IDependencyResolver>(() => new DefaultDependencyResolver());
        private static IDependencyResolver _resolver;

        public static IDependencyResolver DependencyResolver
        {
            get => _resolver ?? DefaultResolver.Value;
            set => _resolver = value;
        }

        public static IConnectionManager ConnectionManager => DependencyResolver.Resolve<IConnectionManager>();
    }

    public class HubConfiguration
    {
        public IDependencyResolver Resolver { get; set; } = GlobalHost.DependencyResolver;
        public bool EnableDetailedErrors { get; set; }
        public bool EnableJavaScriptProxies { get; set; } = true;
    }

    public interface IHubContext
    {
        IHubConnectionContext<dynamic> Clients { get; }
        IGroupManager Groups { get; }
    }

    public interface IGroupManager
    {
        Task Add(string connectionId, string groupName);
        Task Remove(string connectionId, string groupName);
    }

    public class HubCallerContext
    {
        public HubCallerContext(string connectionId, System.Security.Principal.IPrincipal user)
        {
            ConnectionId = connectionId;
            User = user;
        }

        public string ConnectionId { get; }
        public System.Security.Principal.IPrincipal User { get; }
    }

    public abstract class Hub : IHub
    {
        public IHubCallerConnectionContext<dynamic> Clients { get; set; }
        public HubCallerContext Context { get; set; }
        public IGroupManager Groups { get; set; }

        public virtual Task OnConnected() => Task.CompletedTask;
        public virtual Task OnDisconnected(bool stopCalled) => Task.CompletedTask;
        public virtual Task OnReconnected() => Task.CompletedTask;

        public void Dispose() => Dispose(true);
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}

namespace Microsoft.AspNet.SignalR.Hubs
{
    public interface IHub : IDisposable
    {
    }

    public interface IAssemblyLocator
    {
        IList<Assembly> GetAssemblies();
    }

    public class EnumerableOfAssemblyLocator : IAssemblyLocator
    {
        private readonly IList<Assembly> _assemblies;

        public EnumerableOfAssemblyLocator(IEnumerable<Assembly> assemblies) => _assemblies = assemblies.ToList();

        public IList<Assembly> GetAssemblies() => _assemblies;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class HubNameAttribute : Attribute
    {
        public HubNameAttribute(string hubName) => HubName = hubName;

        public string HubName { get; }
    }

    public interface IHubConnectionContext<T>
    {
        T All { get; }
        T AllExcept(params string[] excludeConnectionIds);
        T Client(string connectionId);
        T Clients(IList<string> connectionIds);
        T Group(string groupName, params string[] excludeConnectionIds);
        T User(string userId);
    }

    public interface IHubCallerConnectionContext<T> : IHubConnectionContext<T>
    {
        T Caller { get; }
        T Others { get; }
        T OthersInGroup(string groupName);
    }

    /// <summary>A dynamic client proxy: calling any method on it sends {H, M, A} to the connections it targets.</summary>
    public class ClientProxy : DynamicObject
    {
        private readonly string _hub;
        private readonly Func<IEnumerable<Connection>> _targets;

        internal ClientProxy(string hub, Func<IEnumerable<Connection>> targets)
        {
            _hub = hub;
            _targets = targets;
        }

        public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
        {
            result = Invoke(binder.Name, args);
            return true;
        }

        public Task Invoke(string method, params object[] args)
        {
            var message = new ClientHubInvocation { Hub = _hub, Method = method, Args = args };
            foreach (var connection in _targets()) connection.Enqueue(message);
            return Task.CompletedTask;
        }
    }

    public class ClientHubInvocation
    {
        [JsonProperty("H")] public string Hub { get; set; }
        [JsonProperty("M")] public string Method { get; set; }
        [JsonProperty("A")] public object[] Args { get; set; }
    }

    internal class HubConnectionContext : IHubCallerConnectionContext<object>
    {
        private readonly string _hub;
        private readonly ConnectionStore _store;
        private readonly string _caller;

        public HubConnectionContext(string hub, ConnectionStore store, string caller)
        {
            _hub = hub;
            _store = store;
            _caller = caller;
        }

        private dynamic Proxy(Func<Connection, bool> filter) => new ClientProxy(_hub, () => _store.Connections.Where(filter));

        public object All => Proxy(_ => true);
        public object AllExcept(params string[] excluded) => Proxy(c => !excluded.Contains(c.Id));
        public object Client(string connectionId) => Proxy(c => c.Id == connectionId);
        public object Clients(IList<string> connectionIds) => Proxy(c => connectionIds.Contains(c.Id));
        public object Group(string groupName, params string[] excluded) => Proxy(c => c.Groups.ContainsKey(groupName) && !excluded.Contains(c.Id));
        public object User(string userId) => Proxy(c => string.Equals(c.UserName, userId, StringComparison.OrdinalIgnoreCase));
        public object Caller => Client(_caller);
        public object Others => AllExcept(_caller);
        public object OthersInGroup(string groupName) => Group(groupName, _caller);
    }

    internal class GroupManager : IGroupManager
    {
        private readonly ConnectionStore _store;

        public GroupManager(ConnectionStore store) => _store = store;

        public Task Add(string connectionId, string groupName)
        {
            _store.Find(connectionId)?.Groups.TryAdd(groupName, 0);
            return Task.CompletedTask;
        }

        public Task Remove(string connectionId, string groupName)
        {
            _store.Find(connectionId)?.Groups.TryRemove(groupName, out _);
            return Task.CompletedTask;
        }
    }
}

namespace Microsoft.AspNet.SignalR.Infrastructure
{
    public interface IConnectionManager
    {
        IHubContext GetHubContext<T>() where T : IHub;
        IHubContext GetHubContext(string hubName);
    }

    internal class ConnectionManager : IConnectionManager
    {
        private readonly ConnectionStore _store;

        public ConnectionManager(ConnectionStore store) => _store = store;

        public IHubContext GetHubContext<T>() where T : IHub => GetHubContext(HubDescriptor.NameOf(typeof(T)));

        public IHubContext GetHubContext(string hubName) => new HubContext(hubName, _store);

        private sealed class HubContext : IHubContext
        {
            private readonly HubConnectionContext _clients;

            public HubContext(string hubName, ConnectionStore store)
            {
                _clients = new HubConnectionContext(hubName, store, null);
                Groups = new GroupManager(store);
            }

            public IHubConnectionContext<dynamic> Clients => _clients;
            public IGroupManager Groups { get; }
        }
    }

    internal static class HubDescriptor
    {
        public static string NameOf(Type hubType) => hubType.GetCustomAttribute<HubNameAttribute>()?.HubName ?? hubType.Name;
    }
}
