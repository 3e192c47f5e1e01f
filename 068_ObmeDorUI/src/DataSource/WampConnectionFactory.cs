/*
 * Builds a connection by starting a data source process and then opening a channel on that
 * process's realm. The channel and process are paired in a ChannelAndProcess and handed to a
 * WampConnection, which owns both from then on. If opening the channel fails, the process just
 * started is disposed before the error is passed on, so no process is left without an owner. One
 * instance is shared by the whole container.
 */
using System.Globalization;
using Autofac.AttributeExtensions;
using Serilog;
using ObmeDor.UI.DataSource.DataSourceProcess;
using Pelvazo.DataSourceProcess.Api.Realms;
using Pelvazo.Utilities;
using Pelvazo.Wamp;
using Pelvazo.Web.Core;

namespace ObmeDor.UI.DataSource;

/// <summary>
/// A connection to a new data source process: starts the process (locally or through its gateway) on a realm of
/// its own, then opens the modeller's channel on that realm through the router; disposing the connection closes the
/// channel and stops the process.
/// </summary>
[SingleInstance(As = new[] { typeof(IWampConnectionFactory) })]
public class WampConnectionFactory : IWampConnectionFactory
{
    private readonly IDataSourceProcessCreator processCreator;
    private readonly IInMemoryChannelFactory inMemoryChannelFactory;
    private readonly IRetryingDisposableChannelFactory disposableChannelFactory;
    private readonly IWampRouterAuthenticationTokens routerAuthenticationTokens;
    private readonly DataSourceProcessTimeoutSetting processTimeout;
    private readonly IDelayer delayer;
    private readonly ILogger logger;

    public WampConnectionFactory(IDataSourceProcessCreator processCreator,
        IInMemoryChannelFactory inMemoryChannelFactory,
        IRetryingDisposableChannelFactory disposableChannelFactory,
        IWampRouterAuthenticationTokens routerAuthenticationTokens,
        DataSourceProcessTimeoutSetting processTimeout,
        IDelayer delayer,
        ILogger logger)
    {
        this.processCreator = processCreator;
        this.inMemoryChannelFactory = inMemoryChannelFactory;
        this.disposableChannelFactory = disposableChannelFactory;
        this.routerAuthenticationTokens = routerAuthenticationTokens;
        this.processTimeout = processTimeout;
        this.delayer = delayer;
        this.logger = logger;
    }

    public async Task<IWampConnection> GetConnection(IDataSourceProcessConnectionInfo processConnectionInfo, CultureInfo dataSourceProcessUICulture, CancellationToken cancellationToken)
    {
        // A fresh id per call gives each process its own realm, and the same id is used both to
        // start the process and to name the realm the channel opens on.
        var dataSourceRealmId = Guid.NewGuid();
        var dataSourceProcessId = Guid.NewGuid();
        // Every log entry for this connection carries the process id, including those the
        // WampConnection writes later.
        var processLogger = logger.ForContext("DataSourceProcessId", dataSourceProcessId);

        var process = await processCreator.StartProcess(processConnectionInfo, dataSourceProcessUICulture, dataSourceRealmId, dataSourceProcessId, cancellationToken)
            .ConfigureAwait(false);
        try
        {
            // The channel is passed as a delegate, so the disposable channel factory rather than
            // this method decides when to create it; processTimeout.Value is read as seconds, so a
            // value of 30 gives a 30-second limit.
            var channel = await disposableChannelFactory.OpenChannel(
                    () => inMemoryChannelFactory.CreateChannel(DataSourceRealms.DataSourceRealm(dataSourceRealmId), routerAuthenticationTokens.DataSourceConsumer),
                    TimeSpan.FromSeconds(processTimeout.Value),
                    cancellationToken)
                .ConfigureAwait(false);

            processLogger.Debug("Opened channel to data source process {DataSource} on realm {DataSourceRealmId}", processConnectionInfo.DataSource, dataSourceRealmId);
            return new WampConnection(dataSourceProcessId, new ChannelAndProcess(channel, process), delayer, processLogger);
        }
        catch
        {
            // Runs on cancellation as well as on any failure to open the channel.
            await process.DisposeAsync().ConfigureAwait(false);
            throw;
        }
    }
}
