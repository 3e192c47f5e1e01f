/*
 * Opens a WAMP connection to a data source process and wraps it in layers of timeout and retry
 * handling. GetConnection resolves the latest package and obtains a WAMP connection. It then opens
 * a reconnecting channel whose realm callback registers the local proxies the process calls back
 * into. Finally it stacks a retrying wrapper over a timing-out wrapper over the basic connection.
 * Loggers used for the process are tagged with the connection and process IDs. If a step fails
 * after the WAMP connection is obtained, that connection is disposed before the exception is
 * rethrown.
 */
using System.Net.Http;
using NodaTime;
using Polly;
using Serilog;
using WampSharp.V2;
using GarmeFen.Core.Cultures;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Common.OAuth;
using Pelvazo.DataSource.MYOB.Api;
using Pelvazo.DataSource.PelvazoDataSource.Api;
using Pelvazo.DataSourceProcess.Host.Api.Proxies;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource.DataSourceProcess;
using Polly.Timeout;
using Autofac.AttributeExtensions;
using ObmeDor.UI.DataSource.Proxy;
using Pelvazo.Logging;
using ObmeDor.Core.Exceptions;
using Pelvazo.Threading;
using Pelvazo.Utilities;

namespace ObmeDor.UI.DataSource;

/// <summary>
/// Registered as a single shared instance, so its injected collaborators and proxies serve every
/// connection it makes.
/// </summary>
[SingleInstance]
public class RemoteDataSourceConnectionFactory
{
    public static readonly TimeSpan WampErrorRetryDelay = TimeSpan.FromSeconds(30);

    private readonly IWampConnectionProvider wampConnectionProvider;
    private readonly ICalleeProxyInterceptor calleeProxyInterceptor;
    private readonly IDelayer delayer;
    private readonly IDataSourceWampChannelStarter dataSourceWampChannelStarter;
    private readonly IStoredFileStreamProxyFactory storedFileStreamProxyFactory;
    private readonly ILoggerProxyFactory loggerProxyFactory;
    private readonly IOAuthAccessTokenStoreProxyFactory oAuthAccessTokenStoreProxyFactory;
    private readonly ICacheProxyFactory cacheProxyFactory;
    private readonly IHasPelvazoDatabaseConnectionDetailsProxy hasPelvazoDatabaseConnectionDetailsProxy;
    private readonly IWampProxyInvocationHandlerFactory wampProxyInvocationHandlerFactory;
    private readonly ILogLevelSwitchProxy logLevelSwitchProxy;
    private readonly IHasMyoboAuthAppProxy myobOAuthAppProxy;
    private readonly IDataSourceSchemaDependenciesProxyFactory dataSourceSchemaDependenciesProxyFactory;
    private readonly IOAuthTokenRefresher oAuthTokenRefresher;
    private readonly IDataSourcePackageNameProvider dataSourcePackageProvider;

    public RemoteDataSourceConnectionFactory(
        IWampConnectionProvider wampConnectionProvider,
        ICalleeProxyInterceptor calleeProxyInterceptor,
        IDelayer delayer,
        IDataSourceWampChannelStarter dataSourceWampChannelStarter,
        IStoredFileStreamProxyFactory storedFileStreamProxyFactory,
        ILoggerProxyFactory loggerProxyFactory,
        IOAuthAccessTokenStoreProxyFactory oAuthAccessTokenStoreProxyFactory,
        ICacheProxyFactory cacheProxyFactory,
        IHasPelvazoDatabaseConnectionDetailsProxy hasPelvazoDatabaseConnectionDetailsProxy,
        IWampProxyInvocationHandlerFactory wampProxyInvocationHandlerFactory,
        ILogLevelSwitchProxy logLevelSwitchProxy,
        IHasMyoboAuthAppProxy myobOAuthAppProxy,
        IDataSourceSchemaDependenciesProxyFactory dataSourceSchemaDependenciesProxyFactory,
        IOAuthTokenRefresher oAuthTokenRefresher,
        IDataSourcePackageNameProvider dataSourcePackageProvider)
    {
        this.wampConnectionProvider = wampConnectionProvider;
        this.calleeProxyInterceptor = calleeProxyInterceptor;
        this.delayer = delayer;
        this.dataSourceWampChannelStarter = dataSourceWampChannelStarter;
        this.storedFileStreamProxyFactory = storedFileStreamProxyFactory;
        this.loggerProxyFactory = loggerProxyFactory;
        this.oAuthAccessTokenStoreProxyFactory = oAuthAccessTokenStoreProxyFactory;
        this.cacheProxyFactory = cacheProxyFactory;
        this.hasPelvazoDatabaseConnectionDetailsProxy = hasPelvazoDatabaseConnectionDetailsProxy;
        this.wampProxyInvocationHandlerFactory = wampProxyInvocationHandlerFactory;
        this.logLevelSwitchProxy = logLevelSwitchProxy;
        this.myobOAuthAppProxy = myobOAuthAppProxy;
        this.dataSourceSchemaDependenciesProxyFactory = dataSourceSchemaDependenciesProxyFactory;
        this.oAuthTokenRefresher = oAuthTokenRefresher;
        this.dataSourcePackageProvider = dataSourcePackageProvider;
    }

    public async Task<IRemoteDataSourceConnection> GetConnection(IDataSourceProxyConnectionInfo connectionInfo,
        ICultureProvider cultureProvider, ILogger logger, CancellationToken cancellationToken)
    {
        // The package ID resolves to its latest package, which together with the processor
        // architecture and gateway ID describes the process to connect to.
        var package = await dataSourcePackageProvider.GetLatest(connectionInfo.PackageId, cancellationToken).ConfigureAwait(false);
        var dataSourceProcessInfo = new DataSourceProcessConnectionInfo(package, connectionInfo.ProcessorArchitecture, connectionInfo.DataGatewayId);

        // Declared outside the try so that the catch can dispose a connection obtained before a
        // later step failed.
        IWampConnection? wampConnection = null;

        try
        {
            wampConnection = await wampConnectionProvider.GetConnection(dataSourceProcessInfo, cultureProvider.ContentCulture, cancellationToken).ConfigureAwait(false);

            // GetProcessLogger returns a function, which is applied here at once to tag the
            // caller's logger.
            var processLogger = GetProcessLogger(wampConnection, connectionInfo)(logger);

            // Logged at debug level so that each connection can be traced to the process serving
            // it.
            processLogger.Debug("Using Data Source Process: {DataSourceProcessId}", wampConnection.DataSourceProcessId);

            var reconnectingChannel = await CreateReconnectingChannel(
                    wampConnection.Channel, connectionInfo, processLogger)
                .ConfigureAwait(false);

            // From the inside out, the layers are the basic connection, a wrapper that times out
            // calls, and a wrapper whose retry policy is built per call from the timeout it is
            // given.
            return new RetryingRemoteDataSourceConnection(
                new TimingOutRemoteDataSourceConnection(
                    new RemoteDataSourceConnection(wampConnection,
                        reconnectingChannel,
                        calleeProxyInterceptor,
                        processLogger,
                        wampProxyInvocationHandlerFactory),
                    delayer,
                    GetProcessLogger(wampConnection, connectionInfo)),
                t =>  DataSourceProxyInvokeRetryStrategy(logger, t));
        }
        catch (Exception ex)
        {
            // Disposes only if the connection was obtained; otherwise a completed task is awaited,
            // so the rethrow still happens.
            await (wampConnection?.DisposeAsync().AsTask() ?? Task.CompletedTask).ConfigureAwait(false);

            logger.Debug(ex, "Error create WAMP connection");

            throw;
        }
    }

    /// <summary>
    /// The starter receives the retry strategy for opening and a callback that registers the
    /// proxies on the realm proxy it passes in.
    /// </summary>
    private Task<IDisposableReconnectingChannel> CreateReconnectingChannel(
        WampSharp.V2.IWampChannel wampChannel,
        IDataSourceProxyConnectionInfo connectionInfo,
        ILogger processLogger)
    {
        return dataSourceWampChannelStarter
            .OpenChannel(
                wampChannel,
                CreateReconnectingChannelRetryStrategy(processLogger),
                realmProxy => RegisterProxies(realmProxy, connectionInfo, processLogger),
                processLogger);
    }

    private IList<Task<System.IAsyncDisposable>> RegisterProxies(
        WampSharp.V2.Client.IWampRealmProxy realmProxy,
        IDataSourceProxyConnectionInfo connectionInfo,
        ILogger logger)
    {
        // A single invocation handler is shared by both token refreshers and the cache value
        // factory.
        var invocationHandler = wampProxyInvocationHandlerFactory.CreateHandler(realmProxy, null);

        var remoteOAuthTokenRefresher = new RemoteOAuthTokenRefresher(invocationHandler, logger);
        var localOAuthTokenRefresher = new LocalOAuthTokenRefresher(invocationHandler, logger, oAuthTokenRefresher);

        // The array is typed as object because the proxies have unrelated types. Each one is
        // registered as a callee with options wrapped first by a callee interceptor and then by a
        // capability interceptor.
        var registrationTasks = new object[]
            {
                cacheProxyFactory.CreateProxy(
                    new ExceptionDeserializingCacheValueFactory(invocationHandler, logger),
                    connectionInfo),
                loggerProxyFactory.CreateProxy(logger),
                storedFileStreamProxyFactory.CreateProxy(connectionInfo.StoredFile),
                oAuthAccessTokenStoreProxyFactory.CreateMultipleTokenProxy(remoteOAuthTokenRefresher, localOAuthTokenRefresher, connectionInfo),
                oAuthAccessTokenStoreProxyFactory.CreateSingleTokenProxy(remoteOAuthTokenRefresher, localOAuthTokenRefresher, connectionInfo),
                hasPelvazoDatabaseConnectionDetailsProxy,
                logLevelSwitchProxy,
                myobOAuthAppProxy,
                dataSourceSchemaDependenciesProxyFactory.CreateProxy(connectionInfo)
            }
            .Select(proxy => realmProxy.Services.RegisterCallee(
                proxy,
                new CapabilityRegistrationInterceptor(
                    new CalleeRegistrationInterceptor(
                        new WampSharp.V2.Core.Contracts.RegisterOptions()))))
            .NotNull()
            .ToList();

        // The registration tasks are returned without being awaited, leaving the channel starter
        // to await them.
        return registrationTasks;
    }

    private IRetryStrategy CreateReconnectingChannelRetryStrategy(ILogger logger)
    {
        // Retries on any exception with a 30-second delay between attempts, gives up after three
        // and throws the last exception, and logs each attempt.
        return Configure.GiveUpAndThrowLastAfter(Configure.On<Exception>(Configure.Retry), 3)
            .Delay(
                TimeSpan.FromSeconds(30),
                delayer)
            .LogTo(logger);
    }

    /// <summary>
    /// Builds a per-call policy that retries once on DataSourceRemoteProcedureTimeoutException
    /// inside an optimistic timeout of twice the proxy timeout. Because the timeout wraps the
    /// retry, it bounds both attempts together; for example, a 5-minute proxy timeout allows 10
    /// minutes in total. An optimistic timeout takes effect only when the wrapped work observes the
    /// cancellation token that Polly supplies.
    /// </summary>
    private static AsyncPolicy DataSourceProxyInvokeRetryStrategy(ILogger logger, TimeSpan proxyTimeout)
    {
        var policy = Policy.Handle<DataSourceRemoteProcedureTimeoutException>()
            .RetryAsync(1, (e, attempt) =>
            {
                // Polly counts retries from 1, so the first retry is logged as attempt 1.
                logger.ForContext("Attempt", attempt)
                    .Information(e, "Retrying on data source proxy invoke error");
            });

        var timeoutPolicy = Policy.TimeoutAsync(proxyTimeout.Add(proxyTimeout), TimeoutStrategy.Optimistic);

        return timeoutPolicy.WrapAsync(policy);
    }

    internal static Func<ILogger, ILogger> GetProcessLogger(IWampConnection? wampConnection,
        IDataSourceProxyConnectionInfo dataSourceProxyConnectionInfo)
    {
        // With no connection the logger is returned unchanged; otherwise it gains ConnectionInfoId
        // and DataSourceProcessId properties.
        return log => wampConnection != null
            ? log.ForContext("ConnectionInfoId", dataSourceProxyConnectionInfo.ConnectionId)
                .ForContext("DataSourceProcessId", wampConnection.DataSourceProcessId)
            : log;
    }
}
