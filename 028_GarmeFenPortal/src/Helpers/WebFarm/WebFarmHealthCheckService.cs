/*
 * Tracks each known web farm node's communication state from bus heartbeats and exposes the latest
 * snapshot. Every node name that appears gets one status stream. That stream turns heartbeats into
 * Active, silence longer than ActiveThreshold into Inactive and manual resets into Initial, and it
 * adds the last-heard time and, while Inactive, a ping result. One subscription logs state changes
 * and reacts to them, and another stores each machine's latest status in _currentStates, which
 * NodeStates reads under a lock.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.Attributes;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Helpers.ServiceBus;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Helpers.WebFarm
{
    [SingleInstance(As = new[] { typeof(IWebFarmHealthCheckService) })]
    public class WebFarmHealthCheckService : IWebFarmHealthCheckService, IDisposable
    {
        // Silence longer than this marks a node Inactive. Heartbeats are sent every 10 seconds, so
        // roughly six must be missed first.
        internal static readonly TimeSpan ActiveThreshold = TimeSpan.FromMinutes(1);

        readonly System.Reactive.Concurrency.IScheduler _scheduler;
        readonly ILogger _log;
        readonly IPinger _pinger;
        readonly IServiceBusSwitcher _serviceBusSwitcher;
        readonly IServerNameChecker _serverNameChecker;
        readonly WebFarmEnabled _webFarmEnabled;
        readonly IPortalCacheClearingService _portalCacheClearingService;
        readonly BehaviorObservable<IEnumerable<string>> _knownNodes;
        readonly Subject<object> _manualResets = new Subject<object>();
        readonly CompositeDisposable _subscriptions = new CompositeDisposable();
        // Latest status per machine name. It is written from stream callbacks and read by
        // NodeStates, and every access locks the dictionary.
        readonly Dictionary<string, ConnectionStatus> _currentStates = new Dictionary<string, ConnectionStatus>();

        public WebFarmHealthCheckService(
            IWebFarmNodesProvider knownNodesProvider,
            IObservable<IHeartbeatEvent> heartbeats,
            System.Reactive.Concurrency.IScheduler scheduler,
            IPortalCacheClearingService portalCacheClearingService,
            ILogger log,
            IPinger pinger,
            IServiceBusSwitcher serviceBusSwitcher,
            IServerNameChecker serverNameChecker,
            WebFarmEnabled webFarmEnabled)
        {
            _scheduler = scheduler;
            _log = log;
            _pinger = pinger;
            _serviceBusSwitcher = serviceBusSwitcher;
            _serverNameChecker = serverNameChecker;
            _webFarmEnabled = webFarmEnabled;
            _portalCacheClearingService = portalCacheClearingService;
            
            // Starts with an empty node list, so Value is defined before the provider emits.
            _knownNodes = knownNodesProvider.Observe()
                .SubscribeLatest(Enumerable.Empty<string>())
                .DisposeWith(_subscriptions);
            
            // Distinct yields each machine name only the first time it appears, so a node is never
            // dropped from tracking. The resulting per-machine streams are shared by both
            // subscriptions below.
            var machineStatusStreams = _knownNodes
                .Flatten()
                .Distinct()
                .Select(machineName => MachineStatusStream(machineName, heartbeats))
                .ShareReplay();

            machineStatusStreams
                .SelectMany(m => m.DistinctUntilChanged(s => s.State))
                .Subscribe(s => OnMachineStateChanged(s.MachineName, s.State))
                .DisposeWith(_subscriptions);
            
            machineStatusStreams.Flatten()
                .Subscribe(s => { lock (_currentStates) _currentStates[s.MachineName] = s; })
                .DisposeWith(_subscriptions);
        }

        IObservable<ConnectionStatus> MachineStatusStream(string machineName, IObservable<IHeartbeatEvent> heartbeats)
        {
            var machineHeartbeats = heartbeats
                .Where(h => h.MachineName == machineName)
                .Select(_ => NodeCommunicationState.Active);

            // ClearActiveNodes feeds this one shared subject, so a single reset sets every machine
            // back to Initial and restarts its timeout.
            var manualResets = _manualResets
                .Select(r => NodeCommunicationState.Initial);

            // The timeout restarts with each heartbeat or reset. After a minute of silence it
            // switches to a single Inactive and completes, and Repeat resubscribes, so a silent
            // node emits Inactive once a minute. StartWith gives each machine the enum's default
            // state before any heartbeat.
            var machineState = Observable.Merge(machineHeartbeats, manualResets)
                .Timeout(ActiveThreshold, Observable.Return(NodeCommunicationState.Inactive), _scheduler)
                .Repeat()
                .StartWith(default(NodeCommunicationState));

            // Scheduler time of each heartbeat. Manual resets leave it unchanged.
            var lastHeardFromTimes = machineHeartbeats
                .Select(_ => new DateTimeOffset?(_scheduler.Now))
                .StartWith((DateTimeOffset?)null);

            // Each Inactive emission triggers a ping while the web farm is enabled, so a silent
            // node is pinged about once a minute.
            var pingResults = machineState
                .Where(s => s == NodeCommunicationState.Inactive && _webFarmEnabled)
                .SelectMany(_ => _pinger.Ping(machineName))
                .Select(r => new IPStatus?(r))
                .StartWith((IPStatus?)null);

            // All three inputs start with a value, so CombineLatest emits at once. After that, any
            // new state, heartbeat time or ping result produces a fresh status.
            return machineState
                .CombineLatest(lastHeardFromTimes, pingResults,
                    (state, lastHeardFrom, pingResult) =>
            {
                // LastSeen is hidden while the state is the default. A ping result shows only
                // while Inactive, so an older ping is not reported once the node recovers.
                var status = new ConnectionStatus
                                 {
                                     MachineName = machineName,
                                     State = state,
                                     LastSeen = state != default(NodeCommunicationState) ? lastHeardFrom : null,
                                     LastPingResult = state == NodeCommunicationState.Inactive ? pingResult.HasValue ? (PingResult)pingResult.Value : (PingResult?)null : null
                                 };

                return status;
            }).ShareReplay(1);
        }
        
        // Becoming Active requests a cache clear. When this machine itself goes Inactive, its own
        // broadcasts no longer arrive, and the service bus connection is reconnected.
        void OnMachineStateChanged(string machineName, NodeCommunicationState newState)
        {
            _log.Information("Communication from {NodeMachineName} is now {NodeCommunicationState}", machineName, newState);
            
            if (newState == NodeCommunicationState.Active)
                _portalCacheClearingService.OnNext();
            
            if (newState == NodeCommunicationState.Inactive && _serverNameChecker.MatchesThisMachine(machineName))
                _serviceBusSwitcher.Reconnect();
        }

        public IEnumerable<ConnectionStatus> NodeStates
        {
            get
            {
                // Builds the list inside the lock, in known-node order, so callers get a copy that
                // later updates do not change.
                lock (_currentStates)
                    return _knownNodes.Value.Select(n => _currentStates[n]).ToList();
            }
        }

        // Does not remove any nodes. Every tracked node shows Initial until its next heartbeat or
        // timeout.
        public void ClearActiveNodes()
        {
            _manualResets.OnNext(null);
        }

        public void Dispose()
        {
            _manualResets.Dispose();
            
            _subscriptions.Dispose();
        }
    }

    /// <summary>
    /// Mutable per-machine status built by MachineStatusStream and returned by NodeStates. LastSeen
    /// and LastPingResult are null when the value is unknown or does not apply.
    /// </summary>
    [UsedInTypeScript]
    public class ConnectionStatus
    {
        public string MachineName { get; set; }
        public NodeCommunicationState State { get; set; }
        public DateTimeOffset? LastSeen { get; set; }
        public PingResult? LastPingResult { get; set; }
    }
}
