/*
 * Opens a connection to a remote data source process over WAMP and registers local proxy services
 * on it, returning the result wrapped in a timing-out connection. GetConnection resolves the
 * latest package, opens the WAMP connection within 15 minutes, builds the file stream proxy,
 * invocation handler, token refreshers and proxy services, then registers those services with
 * retry. Registration retries only on timeouts. When the router reports a procedure that is
 * already registered, the code closes the realm's other sessions and tries once more. Any failure
 * disposes the file stream proxy and the connection, logging but swallowing dispose errors, and
 * then rethrows the original exception.
 */
namespace ObmeDor.UI.DataSource
{
    using Autofac.AttributeExtensions;
    using Serilog;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using WampSharp.V2;
    using WampSharp.V2.Core.Contracts;
    using GarmeFen.Core.Cultures;
    using Pelvazo.DataSource.Api.Common.OAuth;
    using Pelvazo.Logging;
    using ObmeDor.Core.Exceptions;
    using ObmeDor.Core.Source;
    using ObmeDor.UI.DataSource.DataSourceProcess;
    using ObmeDor.UI.DataSource.Proxy;
    using Pelvazo.Threading;
    using Pelvazo.Utilities;
    using Pelvazo.Wamp;

    /// <summary>
    /// One shared instance; every field is an injected service, so concurrent GetConnection calls
    /// share no per-connection state here.
    /// </summary>
    [SingleInstance]
    public class LegacyRemoteDataSourceConnectionFactory
    {
        private readonly IWampConnectionProvider wampConnectionProvider;
        private readonly ICalleeProxyInterceptor calleeProxyInterceptor;
        private readonly IDelayer delayer;
        private readonly ILogger injectedLogger;
        private readonly IWampProxyInvocationHandlerFactory wampProxyInvocationHandlerFactory;
        private readonly IOAuthTokenRefresher oAuthTokenRefresher;
        private readonly IProxyServicesProvider proxyServicesProvider;
        private readonly IDataSourcePackageNameProvider dataSourcePackageProvider;
        /// <summary>
        /// Applies separately to each Task.WhenAll over registrations in TryRegisterProxies,
        /// including the second round after a registration conflict.
        /// </summary>
        private static readonly TimeSpan RegistrationsTimeout = TimeSpan.FromSeconds(60);

        public LegacyRemoteDataSourceConnectionFactory(
            IWampConnectionProvider wampConnectionProvider,
            ICalleeProxyInterceptor calleeProxyInterceptor,
            IDelayer delayer,
            ILogger injectedLogger,
            IWampProxyInvocationHandlerFactory wampProxyInvocationHandlerFactory,
            IOAuthTokenRefresher oAuthTokenRefresher,
            IProxyServicesProvider proxyServicesProvider,
            IDataSourcePackageNameProvider dataSourcePackageProvider)
        {
            this.wampConnectionProvider = wampConnectionProvider;
            this.calleeProxyInterceptor = calleeProxyInterceptor;
            this.delayer = delayer;
            this.injectedLogger = injectedLogger;
            this.wampProxyInvocationHandlerFactory = wampProxyInvocationHandlerFactory;
            this.oAuthTokenRefresher = oAuthTokenRefresher;
            this.proxyServicesProvider = proxyServicesProvider;
            this.dataSourcePackageProvider = dataSourcePackageProvider;
        }

        public async Task<IRemoteDataSourceConnection> GetConnection(
            IDataSourceProxyConnectionInfo connectionInfo, ICultureProvider cultureProvider, ILogger logger, CancellationToken cancellationToken)
        {
                // The package is resolved to its latest version before anything is opened; a
                // failure here needs no cleanup, which is why it sits outside the try.
                var connectionInformation = new DataSourceProcessConnectionInfo(
                    await this.dataSourcePackageProvider.GetLatest(connectionInfo.PackageId, cancellationToken).ConfigureAwait(false),
                    connectionInfo.ProcessorArchitecture,
                    connectionInfo.DataGatewayId);

                // Both start as null so the catch can tell how far setup got: it disposes only
                // what was created and skips the rest.
                IWampConnection wampConnection = null;
                StoredFileStreamProxy fileStreamProxy = null;
                try
                {
                    // Only ConnectionInfoId is added to the logger here, because the data source
                    // process id is not known until the connection exists.
                    wampConnection = await TryOpenWampConnection(connectionInformation, cultureProvider, logger.ForContext("ConnectionInfoId", connectionInfo.ConnectionId), cancellationToken).ConfigureAwait(false);

                    // AddDataSourceProcessToContext returns a function; it is applied at once here
                    // to get the process logger and passed uncalled to
                    // TimingOutRemoteDataSourceConnection below.
                    var processLogger = AddDataSourceProcessToContext(wampConnection, connectionInfo)(logger);

                    processLogger.Debug("Using Data Source Process: {DataSourceProcessId}", wampConnection.DataSourceProcessId);

                    fileStreamProxy = new StoredFileStreamProxy(connectionInfo.StoredFile);
                    var wampProxyInvocationHandler = wampProxyInvocationHandlerFactory.CreateHandler(wampConnection.Channel.RealmProxy);
                    var exceptionDeserializingCacheValueFactory = new ExceptionDeserializingCacheValueFactory(wampProxyInvocationHandler, processLogger);
                    var remoteTokenRefresher = new RemoteOAuthTokenRefresher(wampProxyInvocationHandler, processLogger);
                    var localTokenRefresher = new LocalOAuthTokenRefresher(wampProxyInvocationHandler, logger, oAuthTokenRefresher);

                    // The services are listed once, and the same instances are registered on every
                    // retry attempt in RegisterProxiesWithRetry.
                    var proxyServices = this.proxyServicesProvider
                        .GetAvailableServices(connectionInfo, fileStreamProxy, exceptionDeserializingCacheValueFactory, remoteTokenRefresher, localTokenRefresher, processLogger).ToList();

                    var proxyRegistrations = await RegisterProxiesWithRetry(wampConnection, proxyServices, processLogger, cancellationToken).ConfigureAwait(false);

                    // Once this returns, the connection, file stream proxy and registrations
                    // belong to the returned object; the catch below only cleans up when setup
                    // fails before this point.
                    return new TimingOutRemoteDataSourceConnection(
                        new LegacyRemoteDataSourceConnection(wampConnection, this.wampProxyInvocationHandlerFactory, fileStreamProxy, this.calleeProxyInterceptor, this.delayer, processLogger, proxyRegistrations),
                        delayer,
                        AddDataSourceProcessToContext(wampConnection, connectionInfo));
                }
                catch
                {
                    // The bare catch cleans up for every failure, including cancellation and
                    // timeouts; the proxy is disposed first, then the connection, and the rethrow
                    // keeps the original exception.
                    fileStreamProxy?.Dispose();
                    // If opening the connection failed, wampConnection is null and the context
                    // function leaves the logger unchanged; SafeDisposeWampConnection also treats
                    // null as nothing to do.
                    await SafeDisposeWampConnection(wampConnection, this.delayer, AddDataSourceProcessToContext(wampConnection, connectionInfo)(logger)).ConfigureAwait(false);

                    throw;
                }
        }

        private async Task<IWampConnection> TryOpenWampConnection(DataSourceProcessConnectionInfo connectionInfo, ICultureProvider cultureProvider, ILogger processLogger, CancellationToken cancellationToken)
        {
            try
            {
                // Bounded to 15 minutes by the injected delayer and also stops early when the
                // caller's token is cancelled.
                return await wampConnectionProvider
                    .GetConnection(connectionInfo, cultureProvider.ContentCulture, cancellationToken)
                    .TimeoutAfter(delayer, TimeSpan.FromMinutes(15), cancellationToken)
                    .ConfigureAwait(false);
            }
            catch (TaskTimedOutException e)
            {
                processLogger.Warning(e, "Timed out while attempting to open wamp channel");
                // A timeout is turned into DataSourceChannelOrProcessFailedToStartInTimeException,
                // which keeps the timeout as its inner exception.
                throw new DataSourceChannelOrProcessFailedToStartInTimeException(e);
            }
            catch (OperationCanceledException e) when (cancellationToken.IsCancellationRequested)
            {
                // Logged at Information only when the caller asked to cancel; an
                // OperationCanceledException from anywhere else falls through to the general catch
                // and is logged as a warning.
                processLogger.Information(e, "Cancelled while starting the remote datasource channel and process");
                throw;
            }
            catch (Exception e)
            {
                processLogger.Warning(e, "Error while attempting to open wamp channel");
                throw;
            }
        }

        private async Task<IEnumerable<IAsyncDisposable>> RegisterProxiesWithRetry(
            IWampConnection connection, 
            IReadOnlyList<IProxyService> proxyServices,
            ILogger processLogger,
            CancellationToken cancellationToken)
        {
            try
            {
                // Only TaskTimedOutException triggers another attempt, configured with a 30-second
                // initial delay, factor 2 and at most 5 attempts; any other error ends the retry
                // at once, and the caller's token stops it between attempts.
                return await Configure
                    .Retry
                    .On<TaskTimedOutException>()
                    .DelayExponentially(initialDelay: TimeSpan.FromSeconds(30), factor: 2, delayer: delayer)
                    .GiveUpAndThrowLastAfter(attempts: 5)
                    .CancelOn(cancellationToken)
                    .LogTo(processLogger)
                    .Run(_ => TryRegisterProxies(connection, proxyServices.ToList(), processLogger))
                    .ConfigureAwait(false);
            }
            catch (TaskTimedOutException)
            {
                // When the last attempt has also timed out, the connection is marked invalid
                // before the timeout is rethrown; other errors were already invalidated inside
                // TryRegisterProxies.
                connection.Invalidate("Proxy registration timed out");
                throw;
            }
        }

        private async Task<IEnumerable<IAsyncDisposable>> TryRegisterProxies(
            IWampConnection connection,
            IReadOnlyList<IProxyService> proxyServices,
            ILogger processLogger)
        {
            var channel = connection.Channel;
            // The task list is kept so each catch below can dispose the registrations that did
            // complete before the failure.
            var registrations = ProxyRegistrations(proxyServices, channel);

            try
            {
                try
                {
                    // WhenAll waits for every registration; if any fails, awaiting it throws that
                    // failure, which the filtered catch or the outer catches then handle.
                    var registrationDisposables = await Task
                        .WhenAll(registrations)
                        .TimeoutAfter(delayer, RegistrationsTimeout)
                        .ConfigureAwait(false);

                    return registrationDisposables;
                }
                catch (WampException e) when (e.ErrorUri == "wamp.error.procedure_already_exists")
                {
                    // Successful registrations from the first round are disposed before the other
                    // sessions are closed, so the second round starts with no registrations of its
                    // own left on the realm.
                    await CleanupSuccessfulRegistrations(registrations).ConfigureAwait(false);
                    await new RealmSessionManagementService()
                        .CloseOtherSessionsOnRealm(channel.RealmProxy, "Conflicted registrations");

                    // registrations is reassigned so the outer catches clean up the second round's
                    // tasks. A second conflict is not caught by the filter; it reaches the general
                    // catch, which invalidates the connection.
                    registrations = ProxyRegistrations(proxyServices, channel);
                    var registrationDisposables = await Task
                        .WhenAll(registrations)
                        .TimeoutAfter(delayer, RegistrationsTimeout)
                        .ConfigureAwait(false);

                    return registrationDisposables;
                }
            }
            catch (TaskTimedOutException e)
            {
                // A timeout is not invalidated here: cleanup runs and the exception goes back to
                // RegisterProxiesWithRetry, which may try again.
                processLogger.Debug(e, "Timed out while registering proxies");
                await CleanupSuccessfulRegistrations(registrations).ConfigureAwait(false);
                throw;
            }
            catch (Exception e)
            {
                processLogger.Debug(e, "Error while performing modeller data source proxy registrations");
                // Any error other than a timeout invalidates the connection at once, and the retry
                // in RegisterProxiesWithRetry does not repeat it.
                connection.Invalidate("Data source proxy registration failed");
                await CleanupSuccessfulRegistrations(registrations).ConfigureAwait(false);
                throw;
            }
        }

        private async Task CleanupSuccessfulRegistrations(IReadOnlyList<Task<IAsyncDisposable>> registrations)
        {
            // Only tasks in RanToCompletion state are disposed; failed, cancelled or still-running
            // registrations are skipped.
            var registrationsToDispose = registrations
                .Where(r => r.Status == TaskStatus.RanToCompletion)
                .Select(async r => await r.Result.DisposeAsync().ConfigureAwait(false))
                .ToList();

            this.injectedLogger.Debug("Disposing {SuccessfulRegistrationsCount} registrations that were successful", registrationsToDispose.Count);

            // The disposals run concurrently, and this waits for all of them before logging
            // success.
            await Task.WhenAll(registrationsToDispose).ConfigureAwait(false);

            this.injectedLogger.Debug("Registrations successfully disposed");
        }

        private static List<Task<IAsyncDisposable>> ProxyRegistrations(IReadOnlyList<IProxyService> proxyServices, IWampChannel channel)
        {
            // ToList calls RegisterService on every service right away, so all registrations start
            // together, and the list lets their tasks be inspected later.
            return proxyServices.Select(p => p.RegisterService(channel)).ToList();
        }

        /// <summary>
        /// Returns a function so the same context can be applied to different loggers; with a null
        /// connection the function returns the logger unchanged.
        /// </summary>
        private static Func<ILogger, ILogger> AddDataSourceProcessToContext(IWampConnection wampConnection, IDataSourceProxyConnectionInfo dataSourceProxyConnectionInfo)
        {
            return log =>
                wampConnection is not null
                    ? log.ForContext("ConnectionInfoId", dataSourceProxyConnectionInfo.ConnectionId).ForContext("DataSourceProcessId", wampConnection.DataSourceProcessId)
                    : log;
        }

        /// <summary>
        /// Never throws: timeouts and other dispose errors are only logged, so cleanup in
        /// GetConnection's catch cannot replace the exception being rethrown.
        /// </summary>
        private static async Task SafeDisposeWampConnection(IWampConnection wampConnection, IDelayer delayer, ILogger logger)
        {
            try
            {
                // With a null connection this awaits a completed task; otherwise disposal is given
                // at most 5 minutes.
                await (wampConnection?.DisposeAsync().AsTask() ?? Task.CompletedTask).TimeoutAfter(delayer, TimeSpan.FromMinutes(5)).ConfigureAwait(false);
            }
            catch (TaskTimedOutException e)
            {
                logger.Warning(e, "Timed out waiting for the wamp connection to dispose");
            }
            catch (Exception e)
            {
                logger.Warning(e, "An unexpected exception occurred while disposing the wamp connection");
            }
        }
    }
}
