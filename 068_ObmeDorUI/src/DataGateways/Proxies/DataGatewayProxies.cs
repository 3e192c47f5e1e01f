/*
 * Keeps one in-memory WAMP channel open per data gateway. Each channel registers a
 * DataGatewayStatusNotifier as a callee on that gateway's realm, using the consumer token. Start
 * subscribes to three events: router start or change, gateway creation and gateway deletion. A
 * router event reopens channels for all gateways, replacing existing ones. A created gateway gets
 * a new or replacement channel. A deleted gateway's channel is removed and disposed. Channels are
 * stored as tasks, so the event handlers return without waiting for the open to finish, except
 * deletion, which blocks until disposal completes.
 */
using System.Collections.Concurrent;
using System.Reactive;
using Autofac.AttributeExtensions;
using Serilog;
using WampSharp.V2;
using GarmeFen.Core;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.DataGateway.Api;
using ObmeDor.Core.DataGateways;
using ObmeDor.Core.Source;
using Pelvazo.Primitives;
using Pelvazo.Utilities;
using Pelvazo.Wamp;
using Pelvazo.Web.Core;
using Pelvazo.Wamp.Authentication;
using Pelvazo.Threading;
using Pelvazo.DependencyInjection;

namespace ObmeDor.UI.DataGateways.Proxies;

[SingleInstance(As = [typeof(IStartable)])]
public class DataGatewayProxies : IDisposable, IStartable
{
    private readonly IWampRouterStartedOrChangedObservable _routerStartedObservable;
    private readonly IInMemoryChannelFactory _inMemoryChannelFactory;
    private readonly IRetryingDisposableChannelFactory _disposableChannelFactory;
    private readonly IWampRouterAuthenticationTokens _routerAuthenticationToken;
    private readonly ILogger _logger;
    private readonly IGlobalDataGatewayRepository _gatewayRepository;
    private readonly IDataGatewayCreatedObservable _dataGatewayCreatedObservable;
    private readonly IDataGatewayDeletedObservable _dataGatewayDeletedObservable;
    private readonly IDelayer _delayer;

    public DataGatewayProxies(
        IWampRouterStartedOrChangedObservable routerStartedObservable, 
        IInMemoryChannelFactory inMemoryChannelFactory,
        IRetryingDisposableChannelFactory disposableChannelFactory,
        IWampRouterAuthenticationTokens routerAuthenticationToken,
        ILogger logger,
        IGlobalDataGatewayRepository gatewayRepository,
        IDataGatewayCreatedObservable dataGatewayCreatedObservable,
        IDataGatewayDeletedObservable dataGatewayDeletedObservable,
        IDelayer delayer)
    {
        _routerStartedObservable = routerStartedObservable;
        _inMemoryChannelFactory = inMemoryChannelFactory;
        _disposableChannelFactory = disposableChannelFactory;
        _routerAuthenticationToken = routerAuthenticationToken;
        _logger = logger;
        _gatewayRepository = gatewayRepository;
        _dataGatewayCreatedObservable = dataGatewayCreatedObservable;
        _dataGatewayDeletedObservable = dataGatewayDeletedObservable;
        _delayer = delayer;
    }

    /// <summary>
    /// Maps each gateway id to its channel-open task. If an open fails, the faulted task stays
    /// stored, and disposing it later only logs the error.
    /// </summary>
    private readonly ConcurrentDictionary<DataGatewayId, Task<IDisposableChannel>> _gatewayChannels = new();
        
    private void OnRouterStarted()
    {
        foreach (var dataGateway in _gatewayRepository.All(CancellationToken.None))
        {
            // With no entry, a channel is opened. With an existing entry, UpdateGatewayProxies
            // disposes the old channel before opening a new one.
            _gatewayChannels.AddOrUpdate(
                    dataGateway.Id, 
                    gatewayId => NewGatewayProxies(gatewayId, CancellationToken.None),
                    UpdateGatewayProxies);
        }
    }

    /// <summary>
    /// Disposing first means the previous notifier registration is gone before the new channel
    /// registers one on the same realm.
    /// </summary>
    private async Task<IDisposableChannel> UpdateGatewayProxies(DataGatewayId gatewayId, Task<IDisposableChannel> previousChannel)
    {
        await DisposeChannel(previousChannel).ConfigureAwait(false);
        return await NewGatewayProxies(gatewayId, CancellationToken.None).ConfigureAwait(false);
    }

    private async Task<IDisposableChannel> NewGatewayProxies(DataGatewayId gatewayId, CancellationToken cancellationToken)
    {
        try
        {
            _logger.Debug("Opening gateway proxies channel to {GatewayId}", gatewayId.Value);
                
            // The lambda creates the channel on the gateway's realm with the consumer token.
            var channel = await _disposableChannelFactory
                .OpenChannel(
                    () => _inMemoryChannelFactory.CreateChannel(DataGatewayRealm.Create((Guid)gatewayId), _routerAuthenticationToken.DataGatewayConsumer), 
                    TimeSpan.FromMinutes(1),
                    cancellationToken)
                .ConfigureAwait(false);

            // Registration of the notifier is bounded to one minute; if it runs longer, a timeout
            // ends the open and the error is logged and rethrown.
            await channel.RealmProxy.Services
                .RegisterCallee(new DataGatewayStatusNotifier(_gatewayRepository, _logger, gatewayId))
                .TimeoutAfter(_delayer, TimeSpan.FromMinutes(1))
                .ConfigureAwait(false);

            _logger.Debug("Gateway proxies channel opened {GatewayId}", gatewayId.Value);
            return channel;
        }
        catch (Exception e)
        {
            // Logs and then rethrows, so the stored task faults rather than holding a channel.
            _logger.Error(e, "Failed to register proxies for Gateway {GatewayId}", gatewayId.Value);
            throw;
        }
    }

    private void DataGatewayCreated(DataGatewayCreated created)
    {
        _gatewayChannels.AddOrUpdate(
            created.DataGatewayId, 
            gatewayId => NewGatewayProxies(gatewayId, CancellationToken.None),
            UpdateGatewayProxies);
    }

    private void DataGatewayDeleted(DataGatewayDeleted deleted)
    {
        if(_gatewayChannels.TryRemove(deleted.DataGatewayId, out var channel))
        {
            // Blocks the deletion handler until disposal finishes or times out.
            DisposeChannel(channel).ConfigureAwait(false).GetAwaiter().GetResult();
        }
    }

    /// <summary>
    /// Never throws. Waiting for the open and disposing the channel are each bounded to one minute,
    /// so a call can take up to about two minutes.
    /// </summary>
    private async Task DisposeChannel(Task<IDisposableChannel> channel)
    {
        try
        {
            var previousChannel = await channel.TimeoutAfter(_delayer, TimeSpan.FromMinutes(1)).ConfigureAwait(false);
            await previousChannel.DisposeAsync().AsTask().TimeoutAfter(_delayer, TimeSpan.FromMinutes(1)).ConfigureAwait(false);
                
        }
        catch (Exception e)
        {
            _logger.Error(e, "Failed to dispose Gateway proxies channel.");
        }
    }

    private void RouterReady(Unit unit)
    {
        // Runs the reopen off the observable's thread. Only a faulted run is logged.
        Task.Run(OnRouterStarted).ContinueWith(
            t => _logger.Error(t.Exception, "Failed to open Gateway proxies channels after router start."),
            TaskContinuationOptions.OnlyOnFaulted);
    }

    public void Dispose()
    {
        // Waits for every stored channel to be disposed before the event subscriptions are
        // released.
        Task.WhenAll(_gatewayChannels.Values.Select(DisposeChannel)).ConfigureAwait(false).GetAwaiter().GetResult();
        _subscriptions?.Dispose();
    }

    /// <summary>
    /// Stays null until Start runs, which is why Dispose uses ?.
    /// </summary>
    private IDisposable _subscriptions;

    public void Start()
    {
        _subscriptions = new System.Reactive.Disposables.CompositeDisposable
        {
            _routerStartedObservable.Subscribe(RouterReady),
            _dataGatewayCreatedObservable.Subscribe(DataGatewayCreated),
            _dataGatewayDeletedObservable.Subscribe(DataGatewayDeleted),
        };
    }
}
