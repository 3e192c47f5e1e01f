/*
 * Exercises the WAMP link between the modeller and a data source process over an in-memory router.
 * Each side is a channel on the router's realm: the modeller side connects with the gateway token
 * and the process side with the consumer token. The first two tests call the schema dependencies
 * proxy that the modeller registers, including a case where a failure inside it comes back as a
 * serialized exception. The third test has the process register the callee and builds the
 * modeller's full table-list client stack on the process's connection.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DataTypes;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.DataSource.DataSourceProcess;
using ObmeDor.UI.DataSource.Proxy;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.Api.Common.OAuth;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSourceProcess.Api.Proxies;
using Pelvazo.DataSourceProcess.Host.Api.Dto;
using Pelvazo.DataSourceProcess.Host.Api.Proxies;
using Pelvazo.Utilities;
using GarmeFen.Core.Cultures;
using Pelvazo.Wamp;
using Pelvazo.Wamp.Tests;
using Serilog.Core;
using WampSharp.V2.Core.Contracts;
using WampSharp.V2;
using Xunit;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using SourceTable = Pelvazo.DataSourceProcess.Api.Dto.SourceTable;
using SourceColumn = Pelvazo.DataSourceProcess.Api.Dto.SourceColumn;
using CancellationTokenId = Pelvazo.DataSourceProcess.Api.Dto.CancellationTokenId;

namespace ObmeDor.UI.Tests
{
    public class DataSourceProcessChannelTests
    {
        [Fact]
        public async Task A_process_asks_the_modeller_for_its_table_dependencies_over_the_channel()
        {
            var context = new Mock<IDataSourceHostProxyContext>();
            // The context supplies one table with one string column of length 60, which the proxy
            // converts through DataTypeConverter into the DTO the process receives.
            context.Setup(c => c.GetTablesAndColumns()).Returns(new[]
            {
                new TableAndColumns(new VirtualTableId("dbo", "Customer"), new[]
                {
                    new SourceSchemaColumn("Name", "Customer name", false, true, new StringSourceDataType(60), "The name", false, false)
                })
            });
            using var router = new RouterFixture();
            // The modeller channel is open with its callee registered before the process makes its
            // call; await using disposes it when the test ends.
            await using var modeller = await OpenModellerChannel(router, context.Object);

            // The proxy is the process's view of the modeller's callee, so this call goes across
            // the router and back.
            var dependencies = await (await ProcessProxy(router)).GetTableDependencies(CancellationToken.None).Within();

            var table = Assert.Single(dependencies);
            Assert.Equal("dbo", table.DataSourceTable.TableId.Schema);
            Assert.Equal("Customer", table.DataSourceTable.TableId.Table);
            var column = Assert.Single(table.SourceColumns);
            Assert.Equal("Customer name", column.Caption);
            // Caption, required flag and data type all cross the channel, and the string type
            // keeps its length of 60.
            Assert.True(column.IsRequired);
            Assert.Equal(DataTypeName.String, column.DataType.TypeName);
            Assert.Equal(60, column.DataType.Length);
        }

        // A context without tables fails inside the modeller; the process gets that failure back as the serialized
        // exception (its type and message), not a broken call.
        [Fact]
        public async Task A_context_without_tables_reaches_the_process_as_the_modellers_exception()
        {
            using var router = new RouterFixture();
            // GetTablesAndColumns returns null here, which is the case that ends in
            // NoTablesAndColumnsException on the modeller side.
            await using var modeller = await OpenModellerChannel(router, Mock.Of<IDataSourceHostProxyContext>(c => c.GetTablesAndColumns() == null));
            var proxy = await ProcessProxy(router);

            // DeserializingExceptionHandler turns the remote error into a PelvazoWampException
            // whose inner exceptions carry the original type name and message.
            var failure = await Assert.ThrowsAsync<PelvazoWampException>(() => new DeserializingExceptionHandler()
                .HandleWampCall(ct => proxy.GetTableDependencies(ct), CancellationToken.None).Within());

            var remote = failure.GetInnerExceptions().First();
            Assert.Equal(typeof(NoTablesAndColumnsException).FullName, remote.OriginalTypeFullName);
            Assert.Equal(new NoTablesAndColumnsException().Message, remote.OriginalMessage);
        }

        // A table list request as the modeller sends it: the table schemas client over the exception-handling,
        // retrying and remote clients, whose connection factory takes the process's WAMP connection (pinged first),
        // and the process answers over the router.
        [Fact]
        public async Task A_table_list_request_is_answered_by_the_data_source_process()
        {
            using var router = new RouterFixture();
            // The process side opens its channel and registers TablesProcess as callee before any
            // modeller request is sent.
            var process = router.Router.CreateChannel(router.Realm, RouterFixture.ConsumerToken);
            await process.Open().Within();
            await process.RealmProxy.Services.RegisterCallee(new TablesProcess()).Within();
            var delayer = new Delayer();
            // The modeller side opens its gateway channel through DisposableChannelFactory,
            // sharing the delayer that the connection and retrying layers below also use.
            var channel = await new DisposableChannelFactory(delayer, Logger.None)
                .OpenChannel(router.Router.CreateChannel(router.Realm, RouterFixture.GatewayToken), System.TimeSpan.FromSeconds(20), CancellationToken.None).Within();
            // Every connection request yields a new WampConnection over this single open channel,
            // paired with a mocked IAsyncDisposable for the process.
            var connections = Mock.Of<IWampConnectionProvider>(p => p.GetConnection(It.IsAny<IDataSourceProcessConnectionInfo>(), It.IsAny<System.Globalization.CultureInfo>(), It.IsAny<CancellationToken>())
                == Task.FromResult<IWampConnection>(new WampConnection(System.Guid.NewGuid(), new ChannelAndProcess(channel, Mock.Of<System.IAsyncDisposable>()), delayer, Logger.None)));
            var handlers = new WampProxyInvocationHandlerFactory(delayer);
            // No proxy services are offered back to the process, so only the table-list call
            // crosses the channel.
            var legacy = new LegacyRemoteDataSourceConnectionFactory(connections, null, delayer, Logger.None, handlers, Mock.Of<IOAuthTokenRefresher>(),
                Mock.Of<IProxyServicesProvider>(p => p.GetAvailableServices(It.IsAny<IDataSourceHostProxyContext>(), It.IsAny<StoredFileStreamProxy>(), It.IsAny<IExceptionDeserializingCacheValueFactory>(),
                    It.IsAny<IRemoteOAuthTokenRefresher>(), It.IsAny<ILocalOAuthTokenRefresher>(), It.IsAny<Serilog.ILogger>()) == new IProxyService[0]),
                Mock.Of<IDataSourcePackageNameProvider>());
            // Only the legacy factory is given here, because the first argument is null.
            var factory = new SwitchingRemoteDataSourceConnectionFactory(null, legacy, Mock.Of<ICultureProvider>());
            // A request passes through the layers from outside in: exception handling, then
            // retrying, then the remote client, which gets its connection from the switching
            // factory.
            var client = new DataSourceTableSchemasClient(new WampExceptionHandlingDataSourceClient(
                new RetryingDataSourceClient(new RemoteDataSourceClient(factory, Logger.None), Logger.None, delayer), Logger.None));

            // The settings carry version 1.0 to the process, which puts it into the label asserted
            // below.
            var tables = await client.GetTables(Mock.Of<IDataSourceProxyConnectionInfo>(), new DataSourceSettingCollection { Version = "1.0" }, System.TimeSpan.FromSeconds(20), CancellationToken.None).Within();

            var table = Assert.Single(tables);
            Assert.Equal("dbo", table.TableId.Schema);
            Assert.Equal("Customer", table.TableId.Table);
            Assert.Equal("1.0 Customers", table.Label);
        }

        // The data source process: answers pings and lists one table, labelled with the settings' version it got.
        internal class TablesProcess : IPingProxy, IDataSourceTableSchemasProxy
        {
            /// <summary>
            /// Answers every ping with 0, so the connection's ping before the table request
            /// succeeds.
            /// </summary>
            public Task<long> Ping(long unixTime, CancellationToken cancellationToken) => Task.FromResult(0L);

            public Task<System.Collections.Generic.IReadOnlyList<SourceTable>> GetTables(DataSourceSettingCollection settings, CancellationToken cancellationToken) =>
                Task.FromResult<System.Collections.Generic.IReadOnlyList<SourceTable>>(new[]
                {
                    new SourceTable { TableId = new Pelvazo.DataSourceProcess.Api.Dto.TableId { Schema = "dbo", Table = "Customer" }, Label = settings.Version + " Customers" }
                });

            /// <summary>
            /// No test here calls this member, and any call fails with NotSupportedException.
            /// </summary>
            public Task<System.Collections.Generic.IReadOnlyList<SourceColumn>> GetTableColumns(Pelvazo.DataSourceProcess.Api.Dto.TableId tableId, DataSourceSettingCollection settings, int? rowCount,
                CancellationTokenId cancellationTokenId, CancellationToken cancellationToken) => throw new System.NotSupportedException();
        }

        // The modeller's side, as RemoteDataSourceConnectionFactory opens it: a reconnecting channel started through
        // the channel starter, registering the schema dependencies proxy the process calls back into.
        private static Task<IDisposableReconnectingChannel> OpenModellerChannel(RouterFixture router, IDataSourceHostProxyContext context)
        {
            // The proxy wraps the given context and converts its columns' data types with a new
            // DataTypeConverter.
            var proxy = new DataSourceSchemaDependenciesProxyFactory(new DataTypeConverter()).CreateProxy(context);
            // The policy retries on any exception but gives up after 1 and throws the last error,
            // so a failed open fails the test instead of retrying further.
            return new DataSourceWampChannelStarter(new Delayer()).OpenChannel(
                router.Router.CreateChannel(router.Realm, RouterFixture.GatewayToken),
                Configure.GiveUpAndThrowLastAfter(Configure.On<System.Exception>(Configure.Retry), 1),
                realm => new[] { realm.Services.RegisterCallee(proxy, new CapabilityRegistrationInterceptor(new CalleeRegistrationInterceptor(new RegisterOptions()))) },
                Logger.None).Within();
        }

        // The process's side over the router's in-memory transport.
        private static async Task<ISchemaDependenciesProxy> ProcessProxy(RouterFixture router)
        {
            // Opened with the consumer token, as the process side, and returned as a typed callee
            // proxy for ISchemaDependenciesProxy.
            var process = router.Router.CreateChannel(router.Realm, RouterFixture.ConsumerToken);
            await process.Open().Within();
            return process.RealmProxy.Services.GetCalleeProxy<ISchemaDependenciesProxy>();
        }
    }
}
