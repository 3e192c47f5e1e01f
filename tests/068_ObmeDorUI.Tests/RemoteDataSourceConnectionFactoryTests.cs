/*
 * Resolves the remote data source connection factory from the plug-in container, with host
 * services registered around it. It then opens a real connection through an in-memory router and
 * calls a proxy over that connection. The test's process creator stands in for launching a
 * process: when asked to start one, it joins the realm the factory names and registers a callee
 * that answers table requests. The router fixture is shared by the host registrations and by the
 * creator, so the factory's connection and the started process meet on the same router.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Moq;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.DataSource.DataSourceProcess;
using Pelvazo.DataSourceProcess.Api.Proxies;
using Pelvazo.DataSourceProcess.Api.Realms;
using Pelvazo.Wamp;
using Pelvazo.Wamp.Tests;
using Pelvazo.Web.Core;
using Serilog.Core;
using WampSharp.V2;
using Xunit;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using SourceTable = Pelvazo.DataSourceProcess.Api.Dto.SourceTable;

namespace ObmeDor.UI.Tests
{
    public class RemoteDataSourceConnectionFactoryTests
    {
        // The portal's container builds the connection factory with everything under it (process creators, package
        // providers over the NuGet feeds, proxy services); a connection is opened to a process that joined its realm on
        // the router, and a table list asked over the connection comes back from it.
        [Fact]
        public async Task The_portals_container_opens_a_connection_to_a_data_source_process()
        {
            // The fixture's token provider accepts only realms that pass the data source realm
            // check. The fixture is disposed when the test ends.
            using var router = new RouterFixture(new RouterFixture.TokenProvider(DataSourceRealms.IsDataSourceRealm));
            // The NuGet assembly is added to the scan, so the package name providers over the
            // feeds are registered along with everything else.
            var builder = ModellerModuleContainerTests.PluginContainer(typeof(ObmeDor.NuGet.LatestAvailablePackages).Assembly);
            // The portal's host registrations (its own modules, the router it starts).
            builder.RegisterInstance(router.Router).As<IInMemoryChannelFactory>();
            // The router connection info points at the fixture's router and reports that a URI is
            // present.
            builder.RegisterInstance(Mock.Of<Pelvazo.Web.Core.WebFarm.IRouterConnectionInfoProvider>(r => r.RouterUri == router.RouterUri && r.HasRouterUri)).As<Pelvazo.Web.Core.WebFarm.IRouterConnectionInfoProvider>();
            // The consumer and caller tokens are the fixture's own, so the router accepts the
            // connections the host side opens.
            builder.RegisterInstance(Mock.Of<IWampRouterAuthenticationTokens>(t => t.DataSourceConsumer == RouterFixture.ConsumerToken && t.LoggingCaller == RouterFixture.CallerToken)).As<IWampRouterAuthenticationTokens>();
            builder.RegisterInstance(Logger.None).As<Serilog.ILogger>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Settings.New.ISystemSettingsStore>()).As<GarmeFen.Core.Settings.New.ISystemSettingsStore>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Settings.New.IWebConfigSettingsStore>()).As<GarmeFen.Core.Settings.New.IWebConfigSettingsStore>();
            builder.RegisterInstance(Mock.Of<Pelvazo.ServiceBus.Api.IServiceBus>()).As<Pelvazo.ServiceBus.Api.IServiceBus>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.BackgroundTasks.IServerNameChecker>()).As<GarmeFen.Core.BackgroundTasks.IServerNameChecker>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Logging.ILoggerControl>()).As<GarmeFen.Core.Logging.ILoggerControl>();
            builder.RegisterInstance(Mock.Of<Pelvazo.Cryptography.IKeyProvider>()).As<Pelvazo.Cryptography.IKeyProvider>();
            builder.RegisterInstance(NodaTime.SystemClock.Instance).As<NodaTime.IClock>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Persistence.IDatabaseConfigurationStore>()).As<GarmeFen.Core.Persistence.IDatabaseConfigurationStore>();
            builder.RegisterInstance(Mock.Of<ObmeDor.UI.Helper.ISitePaths>(p => p.Packages == System.IO.Path.GetTempPath() && p.PackageValidation == System.IO.Path.GetTempPath())).As<ObmeDor.UI.Helper.ISitePaths>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Cultures.ICultureProvider>(c => c.ContentCulture == CultureInfo.InvariantCulture)).As<GarmeFen.Core.Cultures.ICultureProvider>();
            // The started process: no package feed holds a connector package here, so the package name and the process
            // itself are the test's; the portal's own are built beside them (below).
            builder.RegisterInstance(Mock.Of<IDataSourcePackageNameProvider>(p => p.GetLatest(It.IsAny<DataSourcePackageId>(), It.IsAny<CancellationToken>())
                == Task.FromResult(new DataSourcePackageName(new DataSourcePackageId("Connector"), new global::NuGet.SemanticVersion("1.0.0"))))).As<IDataSourcePackageNameProvider>();
            // This creator is added beside the container's own creator and does not replace it, as
            // the count check below shows.
            builder.RegisterInstance(new InMemoryProcessCreator(router)).As<IDataSourceProcessCreator>();
            var container = builder.Build();

            // Two of each: the container's own registration plus the test's, because registering
            // an instance adds to the set and does not replace it.
            Assert.Equal(2, container.Resolve<IEnumerable<IDataSourceProcessCreator>>().Count());
            Assert.Equal(2, container.Resolve<IEnumerable<IDataSourcePackageNameProvider>>().Count());
            // The package id matches the one the test's name provider returns, and the connection
            // id is fresh on each run.
            var connectionInfo = Mock.Of<IDataSourceProxyConnectionInfo>(c => c.PackageId == new DataSourcePackageId("Connector") && c.ConnectionId == Guid.NewGuid());
            // await using disposes the connection asynchronously when the test method ends.
            await using var connection = await container.Resolve<IRemoteDataSourceConnectionFactory>().GetConnection(connectionInfo, Logger.None, CancellationToken.None).Within();

            // The settings carry Version 2.0, and that version reappears in the single table label
            // asserted below. The call is given a 20-second timeout.
            var tables = await connection.InvokeProxy<IDataSourceTableSchemasProxy, IReadOnlyList<SourceTable>>(
                (proxy, ct) => proxy.GetTables(new DataSourceSettingCollection { Version = "2.0" }, ct), TimeSpan.FromSeconds(20), Logger.None, CancellationToken.None).Within();

            Assert.Equal("2.0 Customers", Assert.Single(tables).Label);
        }

        // A data source process in memory: it joins the realm it is given and answers as DataSourceProcessChannelTests' process.
        private class InMemoryProcessCreator : IDataSourceProcessCreator
        {
            /// <summary>
            /// This is the shared router fixture, on which a channel is opened for each started
            /// process.
            /// </summary>
            private readonly RouterFixture router;

            public InMemoryProcessCreator(RouterFixture router) => this.router = router;

            /// <summary>
            /// The connection info, culture and process id are ignored, and only the realm id
            /// decides where the process joins.
            /// </summary>
            public async Task<IAsyncDisposable> StartProcess(IDataSourceProcessConnectionInfo connectionInfo, CultureInfo processUICulture, Guid dataSourceRealmId,
                Guid dataSourceProcessId, CancellationToken cancellationToken)
            {
                // The channel opens on the realm derived from the given id. It uses the fixture's
                // gateway token, not the consumer token the host side uses.
                var channel = router.Router.CreateChannel(DataSourceRealms.DataSourceRealm(dataSourceRealmId), RouterFixture.GatewayToken);
                // The channel must be open before a callee can be registered on its realm proxy.
                await channel.Open().ConfigureAwait(false);
                // Once this is registered, calls made over the factory's connection on the same
                // realm reach this callee.
                await channel.RealmProxy.Services.RegisterCallee(new DataSourceProcessChannelTests.TablesProcess()).ConfigureAwait(false);
                // The returned handle owns the channel, and disposing it is how the process stops.
                return new Process(channel);
            }

            private sealed class Process : IAsyncDisposable
            {
                private readonly IWampChannel channel;
                public Process(IWampChannel channel) => this.channel = channel;

                public ValueTask DisposeAsync()
                {
                    // Close is synchronous, so a default ValueTask is returned as an already
                    // completed result.
                    channel.Close();
                    return default;
                }
            }
        }
    }
}
