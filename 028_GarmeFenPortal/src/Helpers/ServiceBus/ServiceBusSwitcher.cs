/*
 * Keeps the shared reconnectable service bus pointed at the right underlying bus as web-farm
 * settings change. Start installs a loopback bus. Run is a repeated task with a five-second
 * Interval; it re-reads the uncached settings and swaps in a loopback or WAMP bus when they differ
 * from the last connected values. Reconnect forces a swap with current settings once a first
 * connection exists. All three pass through one non-blocking lock, so an attempt that arrives
 * while another runs is logged and dropped rather than queued.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using JetBrains.Annotations;
using Serilog;
using Pelvazo.DependencyInjection;
using Pelvazo.Threading;
using GarmeFen.Core.Settings.New;
using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Portal.Helpers.ServiceBus
{
    [SingleInstance(As = new[] { typeof(IServiceBusSwitcher), typeof(IRepeatedTask), typeof(IStartable) })]
    public class ServiceBusSwitcher : IStartable, IRepeatedTask, IServiceBusSwitcher
    {
        [NotNull] private IReconnectableServiceBus _serviceBus;
        [NotNull] private IPortalServiceBusFactory _serviceBusFactory;

        [NotNull] private readonly UncachedWebFarmEnabled _webFarmEnabled;
        [NotNull] private readonly UncachedMasterNodeUri _nodeUri;
        [NotNull] private readonly UncachedRouterAuthenticationToken _authenticationToken;

        [NotNull] private readonly ILogger _log;

        private readonly object _lock;
        private bool _hasConnected;
        private bool _previousWebFarmEnabled;
        [CanBeNull] private string _previousMasterNodeUri;
        private Guid _previousRouterAuthenticationToken;

        public ServiceBusSwitcher([NotNull] IReconnectableServiceBus serviceBus,
            [NotNull] IPortalServiceBusFactory serviceBusFactory,
            [NotNull] UncachedWebFarmEnabled webFarmEnabled, [NotNull] UncachedMasterNodeUri nodeUri,
            [NotNull] UncachedRouterAuthenticationToken authenticationToken, [NotNull] ILogger log)
        {
            _serviceBus = serviceBus;
            _serviceBusFactory = serviceBusFactory;
            _webFarmEnabled = webFarmEnabled;
            _nodeUri = nodeUri;
            _authenticationToken = authenticationToken;
            _log = log;
            _lock = new object();
        }

        public void Start()
        {
            LockedTryConnect(() => ConnectBus(_serviceBusFactory.CreateLoopbackBus));
        }

        public Task Run(CancellationToken cancellationToken)
        {
            LockedTryConnect(() =>
            {
                // The Lazy wrappers skip reading settings once the condition is already decided: a
                // connected switcher whose web farm was off reads only the enabled flag.
                var isWebFarmEnabled = new Lazy<bool>(() => _webFarmEnabled);
                var masterNodeUri = new Lazy<string>(() => _nodeUri);
                var routerAuthenticationToken = new Lazy<Guid>(() => _authenticationToken.Value);

                // Example: connected, web farm on before and still on, same token but a new URI,
                // so it reconnects. If web farm was off and stays off, URI and token changes are
                // ignored.
                if (!_hasConnected || isWebFarmEnabled.Value != _previousWebFarmEnabled
                    || (_previousWebFarmEnabled && (masterNodeUri.Value != _previousMasterNodeUri || routerAuthenticationToken.Value != _previousRouterAuthenticationToken)))
                {
                    Connect(masterNodeUri.Value, isWebFarmEnabled.Value, routerAuthenticationToken.Value);
                }
            });
            return Task.CompletedTask;
        }

        public void Reconnect()
        {
            LockedTryConnect(() =>
            {
                if (_hasConnected)
                {
                    // The settings convert implicitly to their current values. Nothing happens
                    // until some connection has succeeded.
                    Connect(_nodeUri, _webFarmEnabled, _authenticationToken);
                }
            });
        }

        private void LockedTryConnect([NotNull] Action connect)
        {
            // TryEnter with no timeout returns at once, so a second caller never waits for the
            // lock.
            if (Monitor.TryEnter(_lock))
            {
                try
                {
                    connect.Invoke();
                }
                finally
                {
                    Monitor.Exit(_lock);
                }
            }
            else
            {
                _log.Information("Already trying to connect to service bus, skip connecting");
            }
        }

        private void Connect(string masterNodeUri, bool isWebFarmEnabled, Guid routerAuthenticationToken)
        {
            _log.ForContext("OldMasterNodeUri", _previousMasterNodeUri)
                .ForContext("NewMasterNodeUri", masterNodeUri)
                .ForContext("WasWebFarmEnabled", _previousWebFarmEnabled)
                .ForContext("IsWebFarmEnabled", isWebFarmEnabled)
                .ForContext("RouterAuthenticationTokenChanged", _previousRouterAuthenticationToken != routerAuthenticationToken)
                .Information("Reconnecting service bus");

            ConnectBus(() => CreateBus(isWebFarmEnabled, masterNodeUri, routerAuthenticationToken));

            // The previous values are stored only after ConnectBus returns. If the reconnect
            // throws, they keep their old values and _hasConnected stays false, so the next Run
            // tries again.
            _previousWebFarmEnabled = isWebFarmEnabled;
            _previousMasterNodeUri = masterNodeUri;
            _previousRouterAuthenticationToken = routerAuthenticationToken;
        }

        private void ConnectBus(Func<IServiceBus> newServiceBus)
        {
            // Cleared first so a failing Reconnect leaves the switcher marked as not connected,
            // which makes Reconnect() a no-op until Run succeeds.
            _hasConnected = false;
            _serviceBus.Reconnect(newServiceBus);
            _hasConnected = true;
        }

        // A disabled web farm always gives a loopback bus. Otherwise a WAMP bus is created, and
        // creation throws on an empty URI or token.
        private IServiceBus CreateBus(bool isWebFarmEnabled,
            [NotNull] string masterNodeUri, Guid routerAuthenticationToken)
        {
            if (!isWebFarmEnabled)
            {
                return _serviceBusFactory.CreateLoopbackBus();
            }

            return _serviceBusFactory.CreateWampBus(masterNodeUri, routerAuthenticationToken);
        }

        // Interval is exposed through IRepeatedTask; Run itself finishes synchronously and returns
        // a completed task.
        public TimeSpan Interval { get; } = TimeSpan.FromSeconds(5);
    }
}
