/*
 * Refreshes one data gateway's connection status by calling the gateway over a WAMP channel, then
 * records the result. RefreshGatewayStatus opens a channel to the gateway's realm on the router.
 * FetchStatusAndVersions asks for the status and two versions, with retries, and the outcome picks
 * the connected or the disconnected update path. Both paths change the gateway object, save it
 * through the repository and broadcast a status event to clients. The catch paths only broadcast
 * an error message and save nothing.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using NuGet;
using Serilog.Context;
using Serilog.Core.Enrichers;
using WampSharp.V2;
using WampSharp.V2.Core.Contracts;
using GarmeFen.Core;
using GarmeFen.Core.Security;
using Pelvazo.DataGateway.Api;
using Pelvazo.Logging;
using ObmeDor.Core.DataGateways;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.Localization;
using Pelvazo.Threading;
using Pelvazo.Threading.Tasks;
using Pelvazo.Time;
using Pelvazo.Utilities;
using Pelvazo.Wamp;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.WebFarm;
using ILogger = Serilog.ILogger;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;
using GatewayStatus = Pelvazo.DataGateway.Api.GatewayStatus;

namespace ObmeDor.UI.DataGateways
{
    [SingleInstance(As = new[] {typeof(IDataGatewayStatusRefresher)})]
    public class DataGatewayStatusRefresher : IDataGatewayStatusRefresher
    {
        private IRouterConnectionInfoProvider _routerConnectionInfoProvider;
        private ILogger _logger;
        private IClock _clock;
        private IDataGatewayRepository _gateways;
        private IClientMessageSender _clientMessageSender;
        private IChannelFactory _wampChannelFactory;
        private IRetryingDisposableChannelFactory _disposableChannelFactory;
        private DataGatewayConsumerToken _dataGatewayConsumerToken;
        private IDataGatewayVersionStatusChecker _dataGatewayVersionStatusChecker;
        private IDelayer _retryDelayer;
        private IDelayer _timeoutDelayer;

        public DataGatewayStatusRefresher(IRouterConnectionInfoProvider routerConnectionInfoProvider,
            ILogger logger, IClock clock, IDataGatewayRepository gateways, IClientMessageSender clientMessageSender,
            IChannelFactory wampChannelFactory, IRetryingDisposableChannelFactory disposableChannelFactory, DataGatewayConsumerToken dataGatewayConsumerToken,
            IDataGatewayVersionStatusChecker dataGatewayVersionStatusChecker, IDelayer retryDelayer, IDelayer timeoutDelayer)
        {
            _routerConnectionInfoProvider = routerConnectionInfoProvider;
            _logger = logger;
            _clock = clock;
            _gateways = gateways;
            _clientMessageSender = clientMessageSender;
            _wampChannelFactory = wampChannelFactory;
            _disposableChannelFactory = disposableChannelFactory;
            _dataGatewayConsumerToken = dataGatewayConsumerToken;
            _dataGatewayVersionStatusChecker = dataGatewayVersionStatusChecker;
            _retryDelayer = retryDelayer;
            _timeoutDelayer = timeoutDelayer;
        }

        public async Task<bool> RefreshGatewayStatus(IDataGateway dataGateway, OrganizationId organizationId, CancellationToken cancellationToken)
        {
            // Pushes GatewayId and RouterUri, which is an empty string when no router address is
            // set, onto the Serilog context for every log line in this refresh; disposing pops
            // them.
            using (EnrichLogContext(dataGateway))
            {
                _logger.Debug("Refreshing status for data gateway: '{GatewayName}'", dataGateway.Name);

                try
                {
                    // Passed as a factory so OpenChannel creates the channel itself; the realm
                    // comes from the gateway id and the consumer token is the credential.
                    Func<IWampChannel> channelFactory = () => _wampChannelFactory.CreateJsonChannel(_routerConnectionInfoProvider.RouterUri,
                        DataGatewayRealm.Create(dataGateway.Id.Value), _dataGatewayConsumerToken.Value.ToString(), JsonSerializer.CreateDefault());

                    // The channel open, capped at 30 seconds, is awaited while the arguments are
                    // evaluated, before TimeoutAfter is called; the five-minute limit therefore
                    // covers only the fetch and update work handed to Dispose.UsingAsync with the
                    // open channel.
                    await TimeoutExtensions.TimeoutAfter(Dispose.UsingAsync(await _disposableChannelFactory.OpenChannel(channelFactory, TimeSpan.FromSeconds(30), cancellationToken).ConfigureAwait(false), async gatewayConsumerChannel =>
                    {
                        _logger.Debug("Wamp channel for data gateway '{GatewayName}' has opened successfully", dataGateway.Name);
                        // Cancellation is checked after the open and again after the fetch, so a
                        // cancelled refresh neither saves nor broadcasts a new status.
                        cancellationToken.ThrowIfCancellationRequested();

                        var (gatewayApiVersion, gatewayPackageVersion, gatewayStatus) = await FetchStatusAndVersions(gatewayConsumerChannel, dataGateway, cancellationToken).ConfigureAwait(false);

                        cancellationToken.ThrowIfCancellationRequested();

                        // Any one value counts as reaching the gateway: a status with both
                        // versions null still takes the connected path and keeps the stored
                        // versions. The gateway is marked disconnected only when all three are
                        // null.
                        if (gatewayStatus is not null || gatewayApiVersion is not null || gatewayPackageVersion is not null)
                        {
                            UpdateWithConnectedStatus(dataGateway, gatewayStatus, gatewayApiVersion, gatewayPackageVersion, organizationId);
                        }
                        else
                        {
                            UpdateWithDisconnectedStatus(dataGateway, organizationId);
                        }
                    }), _timeoutDelayer, TimeSpan.FromMinutes(5), cancellationToken).ConfigureAwait(false);
                }
                catch (TaskTimedOutException ex)
                {
                    _logger.Warning(ex, "Timed out when refreshing status for data gateway: '{GatewayName}'", dataGateway.Name);
                    // A timeout leaves IsConnected and the stored row unchanged; clients get the
                    // localized error text filled in with the exception message.
                    BroadcastStatusUpdate(dataGateway, string.Format(DataSourceText.DataGatewayRefreshStatusError, ex.Message));
                }
                catch (Exception exception)
                {
                    // Every other failure is logged at Debug, not Warning, and reported to clients
                    // the same way. This includes a failed channel open and the
                    // OperationCanceledException from the cancellation checks.
                    _logger.Debug(exception, "Error occurred refreshing status for data gateway: '{GatewayName}'", dataGateway.Name);
                    BroadcastStatusUpdate(dataGateway, string.Format(DataSourceText.DataGatewayRefreshStatusError, exception.Message));
                }

                // After a caught failure this is the value the gateway came in with, because
                // neither catch block changes it.
                return dataGateway.IsConnected;
            }
        }

        // The captured locals survive across retry attempts, so each attempt asks only for values
        // that are still null and reuses any fetched earlier. The three calls run at the same
        // time, and connection errors become null, so one unreachable call does not lose the
        // others. An incomplete attempt throws GatewayOfflineException to trigger a retry. When
        // the policy gives up, that exception is caught below and the values gathered so far are
        // returned, possibly partly null.
        private async Task<(SemanticVersion? ApiVersion, SemanticVersion? PackageVersion, GatewayStatus? Status)> FetchStatusAndVersions(IDisposableChannel gatewayConsumerChannel,
            IDataGateway dataGateway, CancellationToken cancellationToken)
        {
            SemanticVersion? gatewayApiVersion = null;
            SemanticVersion? gatewayPackageVersion = null;
            GatewayStatus? status = null;

            try
            {
                await Configure.Run(Configure.CancelOn(RetryPolicy(dataGateway), cancellationToken), async ct =>
                {
                    var clientFactory = gatewayConsumerChannel.RealmProxy.Services;
                    var diagnostics = clientFactory.GetCalleeProxy<IDiagnostics>();
                    var versionCallee = clientFactory.GetCalleeProxy<IVersions>();
                    using (LogContext.PushProperty("GatewayId", dataGateway.Id))
                    {
                        (status, gatewayPackageVersion, gatewayApiVersion) = await (status?.AsTask() ?? HandleGatewayOffline(() => diagnostics.Status()),
                            gatewayPackageVersion?.AsTask() ?? HandleGatewayOffline(async () => SemanticVersion.Parse(await versionCallee.GetGatewayVersion().ConfigureAwait(false))),
                            gatewayApiVersion?.AsTask() ?? HandleGatewayOffline(async () => SemanticVersion.Parse(await versionCallee.GetGatewayApiVersion().ConfigureAwait(false)))).WhenAll().ConfigureAwait(false);

                        if (status is null || gatewayPackageVersion is null || gatewayApiVersion is null)
                            throw new GatewayOfflineException();
                    }
                }).ConfigureAwait(false);
            }
            catch (GatewayOfflineException)
            {
                // Intentionally ignored
            }

            return (gatewayApiVersion, gatewayPackageVersion, status);
        }

        private IDisposable EnrichLogContext(IDataGateway dataGateway)
        {
            return LogContext.Push(new PropertyEnricher("GatewayId", dataGateway.Id),
                new PropertyEnricher("RouterUri", _routerConnectionInfoProvider.HasRouterUri ? _routerConnectionInfoProvider.RouterUri.AbsoluteUri : ""));
        }

        // Marker exception thrown only for an incomplete fetch attempt; it is the one type
        // RetryPolicy retries, and FetchStatusAndVersions catches it.
        private class GatewayOfflineException : Exception
        {
            public GatewayOfflineException() : base()
            {
            }
        }

        // A gateway already marked disconnected gets a 30-second delay and a give-up count of 1. A
        // connected one gets a 1-minute delay and a count of 5, so a gateway that has just dropped
        // gets more chances before it is marked offline.
        private IRetryStrategy RetryPolicy(IDataGateway gateway)
        {
            if (!gateway.IsConnected)
            {
                return Configure
                    .GiveUpAndThrowLastAfter(Configure
                        .Delay(Configure.On<GatewayOfflineException>(Configure.Retry), TimeSpan.FromSeconds(30), _retryDelayer), 1)
                    .LogTo(_logger);
            }

            return Configure
                .GiveUpAndThrowLastAfter(Configure
                    .Delay(Configure.On<GatewayOfflineException>(Configure.Retry), TimeSpan.FromMinutes(1), _retryDelayer), 5)
                .LogTo(_logger);
        }

        // Only a WampException that the shared classifier sees as a gateway connection error
        // becomes null; any other exception propagates to the caller.
        private async Task<T?> HandleGatewayOffline<T>(Func<Task<T>> action) where T : class
        {
            try
            {
                return await action().ConfigureAwait(false);
            }
            catch (WampException e) when (DataSource.DataSourceProcess.GatewayExceptionTypes.IsGatewayConnectionError(e))
            {
                _logger.Debug(e, "Unable to fetch status from gateway");
                return null;
            }
        }

        private void UpdateWithConnectedStatus(IDataGateway gateway, GatewayStatus? gatewayStatus, SemanticVersion? gatewayApiVersion, SemanticVersion? gatewayVersion,
            OrganizationId organizationId)
        {
            // LastConnected is stamped from the injected clock in UTC. Each value overwrites the
            // stored one only when present, so a version call that failed keeps the previous
            // version.
            gateway.IsConnected = true;
            gateway.LastConnected = _clock.UtcNow;
            if (gatewayStatus is not null)
            {
                gateway.UpdateMachineInformation(gatewayStatus.MachineName, gatewayStatus.InstallationId);
            }

            if (gatewayApiVersion is not null)
            {
                gateway.ApiVersion = gatewayApiVersion;
            }

            if (gatewayVersion is not null)
            {
                gateway.Version = gatewayVersion;
            }

            UpdateGatewayStatus(gateway, organizationId);
        }

        // Only the flag changes; LastConnected, the machine information and the versions keep
        // their last known values.
        private void UpdateWithDisconnectedStatus(IDataGateway gateway, OrganizationId organizationId)
        {
            gateway.IsConnected = false;
            UpdateGatewayStatus(gateway, organizationId);
        }

        private void UpdateGatewayStatus(IDataGateway gateway, OrganizationId organizationId)
        {
            // The gateway is saved before the broadcast, so clients hear about a state that is
            // already stored; no cancellation token is passed to the save.
            _gateways.Update(gateway, organizationId, default);

            BroadcastStatusUpdate(gateway, null);
        }

        // Error is null for a normal update and holds the formatted message from the catch blocks;
        // both compatibility flags come from the version checker, applied to the gateway as it
        // stands now.
        private void BroadcastStatusUpdate(IDataGateway gateway, string? error)
        {
            _clientMessageSender.Broadcast(new GatewayStatusUpdatedEvent
            {
                StatusModel = new GatewayStatusModel
                {
                    Id = gateway.Id.Value,
                    IsConnected = gateway.IsConnected,
                    MachineName = gateway.LastConnectedMachineName,
                    LastConnected = gateway.LastConnected,
                    IsCompatibleVersion = _dataGatewayVersionStatusChecker.IsCompatible(gateway),
                    CanVersionConnect = _dataGatewayVersionStatusChecker.CanVersionConnect(gateway),
                    Error = error,
                    ShowMultipleMachineWarning = gateway.ShowMultipleMachineWarning,
                    SeenMachineNames = gateway.MachineNames
                }
            });
        }

    }
}
