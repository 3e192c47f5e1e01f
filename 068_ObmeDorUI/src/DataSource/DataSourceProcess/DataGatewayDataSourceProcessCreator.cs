using System.Globalization;
using Autofac.AttributeExtensions;
using Serilog;
using ObmeDor.Core.Source;
using ObmeDor.DataSource;
using ObmeDor.UI.DataSource.Proxy;
using ObmeDor.UI.NuGet;
using Pelvazo.DataGateway.Api;
using Pelvazo.Utilities;
using Pelvazo.Wamp;
using Pelvazo.Web.Core;
using GatewayArchitecture = Pelvazo.DataGateway.Api.ProcessorArchitecture;

namespace ObmeDor.UI.DataSource.DataSourceProcess;

/// <summary>
/// Starts a data source process on a data gateway: over a channel to the gateway's realm, its process manager
/// (<see cref="DataSourceProcessManager"/>, retrying while the host fails to start) creates the process for the
/// package, fetched from the modeller's feeds. Disposing the handle ends that process and closes the channel.
/// </summary>
[SingleInstance]
public class DataGatewayDataSourceProcessCreator
{
    private readonly IInMemoryChannelFactory inMemoryChannelFactory;
    private readonly IRetryingDisposableChannelFactory disposableChannelFactory;
    private readonly IWampRouterAuthenticationTokens routerAuthenticationTokens;
    private readonly IWampProxyInvocationHandlerFactory invocationHandlerFactory;
    private readonly INuGetFeeds nuGetFeeds;
    private readonly DataSourceProcessTimeoutSetting processTimeout;
    private readonly IDelayer delayer;
    private readonly ILogger logger;

    public DataGatewayDataSourceProcessCreator(IInMemoryChannelFactory inMemoryChannelFactory,
        IRetryingDisposableChannelFactory disposableChannelFactory,
        IWampRouterAuthenticationTokens routerAuthenticationTokens,
        IWampProxyInvocationHandlerFactory invocationHandlerFactory,
        INuGetFeeds nuGetFeeds,
        DataSourceProcessTimeoutSetting processTimeout,
        IDelayer delayer,
        ILogger logger)
    {
        this.inMemoryChannelFactory = inMemoryChannelFactory;
        this.disposableChannelFactory = disposableChannelFactory;
        this.routerAuthenticationTokens = routerAuthenticationTokens;
        this.invocationHandlerFactory = invocationHandlerFactory;
        this.nuGetFeeds = nuGetFeeds;
        this.processTimeout = processTimeout;
        this.delayer = delayer;
        this.logger = logger;
    }

    public async Task<IAsyncDisposable> StartProcess(Guid dataSourceRealmId, DataSourcePackageName dataSource, ObmeDor.DataSource.ProcessorArchitecture processorArchitecture,
        DataGatewayId dataGatewayId, Guid dataSourceProcessId, CultureInfo processUICulture, CancellationToken cancellationToken)
    {
        var channel = await disposableChannelFactory.OpenChannel(
                () => inMemoryChannelFactory.CreateChannel(DataGatewayRealm.Create((Guid)dataGatewayId), routerAuthenticationTokens.DataGatewayConsumer),
                TimeSpan.FromMinutes(1),
                cancellationToken)
            .ConfigureAwait(false);
        try
        {
            var gatewayLogger = logger.ForContext("DataGatewayId", (Guid)dataGatewayId).ForContext("DataSourceProcessId", dataSourceProcessId);
            var processManager = new DataSourceProcessManager(
                new DataGatewayWampExceptionHandler(gatewayLogger, invocationHandlerFactory.CreateHandler(channel.RealmProxy)),
                delayer, gatewayLogger, cancellationToken);

            var gatewayProcessId = await processManager.CreateProcess(new CreateDataSourceProcessOptions
            {
                DataSourceRealmId = dataSourceRealmId,
                LoggingAuthToken = Guid.Parse(routerAuthenticationTokens.LoggingCaller),
                // The gateway knows no AnyCPU process: such a package runs as 64 bit.
                ProcessorArchitecture = processorArchitecture == ObmeDor.DataSource.ProcessorArchitecture.X86 ? GatewayArchitecture.X86 : GatewayArchitecture.X64,
                DataSourcePackage = new PackageName { Id = dataSource.Id, Version = dataSource.Version.ToString() },
                NugetSources = new[] { new PackageSourceGroup(new[] { nuGetFeeds.Repository.PackageSource.ToString(), nuGetFeeds.HotFixRepository.PackageSource.ToString() }) },
                DataSourceProcessConnectionTimeout = processTimeout.Value,
                DataSourceProcessId = dataSourceProcessId,
                DataSourceProcessUICulture = processUICulture.Name,
                ProcessId = dataSourceProcessId
            }).ConfigureAwait(false);

            gatewayLogger.Debug("Data gateway started data source process {GatewayProcessId}", gatewayProcessId);
            return new GatewayProcess(processManager, gatewayProcessId, channel);
        }
        catch
        {
            await channel.DisposeAsync().ConfigureAwait(false);
            throw;
        }
    }

    private sealed class GatewayProcess : IAsyncDisposable
    {
        private readonly DataSourceProcessManager processManager;
        private readonly Guid processId;
        private readonly IDisposableChannel channel;

        public GatewayProcess(DataSourceProcessManager processManager, Guid processId, IDisposableChannel channel)
        {
            this.processManager = processManager;
            this.processId = processId;
            this.channel = channel;
        }

        public async ValueTask DisposeAsync()
        {
            try
            {
                await processManager.EndProcess(processId).ConfigureAwait(false);
            }
            finally
            {
                await channel.DisposeAsync().ConfigureAwait(false);
            }
        }
    }
}
