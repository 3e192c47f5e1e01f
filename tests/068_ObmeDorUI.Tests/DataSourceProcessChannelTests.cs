using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DataTypes;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.DataSource.Proxy;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSourceProcess.Host.Api.Dto;
using Pelvazo.DataSourceProcess.Host.Api.Proxies;
using Pelvazo.Utilities;
using Pelvazo.Wamp;
using Pelvazo.Wamp.Tests;
using Serilog.Core;
using WampSharp.V2.Core.Contracts;
using WampSharp.V2;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class DataSourceProcessChannelTests
    {
        [Fact]
        public async Task A_process_asks_the_modeller_for_its_table_dependencies_over_the_channel()
        {
            var context = new Mock<IDataSourceHostProxyContext>();
            context.Setup(c => c.GetTablesAndColumns()).Returns(new[]
            {
                new TableAndColumns(new VirtualTableId("dbo", "Customer"), new[]
                {
                    new SourceSchemaColumn("Name", "Customer name", false, true, new StringSourceDataType(60), "The name", false, false)
                })
            });
            using var router = new RouterFixture();
            await using var modeller = await OpenModellerChannel(router, context.Object);

            var dependencies = await (await ProcessProxy(router)).GetTableDependencies(CancellationToken.None).Within();

            var table = Assert.Single(dependencies);
            Assert.Equal("dbo", table.DataSourceTable.TableId.Schema);
            Assert.Equal("Customer", table.DataSourceTable.TableId.Table);
            var column = Assert.Single(table.SourceColumns);
            Assert.Equal("Customer name", column.Caption);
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
            await using var modeller = await OpenModellerChannel(router, Mock.Of<IDataSourceHostProxyContext>(c => c.GetTablesAndColumns() == null));
            var proxy = await ProcessProxy(router);

            var failure = await Assert.ThrowsAsync<PelvazoWampException>(() => new DeserializingExceptionHandler()
                .HandleWampCall(ct => proxy.GetTableDependencies(ct), CancellationToken.None).Within());

            var remote = failure.GetInnerExceptions().First();
            Assert.Equal(typeof(NoTablesAndColumnsException).FullName, remote.OriginalTypeFullName);
            Assert.Equal(new NoTablesAndColumnsException().Message, remote.OriginalMessage);
        }

        // The modeller's side, as RemoteDataSourceConnectionFactory opens it: a reconnecting channel started through
        // the channel starter, registering the schema dependencies proxy the process calls back into.
        private static Task<IDisposableReconnectingChannel> OpenModellerChannel(RouterFixture router, IDataSourceHostProxyContext context)
        {
            var proxy = new DataSourceSchemaDependenciesProxyFactory(new DataTypeConverter()).CreateProxy(context);
            return new DataSourceWampChannelStarter(new Delayer()).OpenChannel(
                router.Router.CreateChannel(router.Realm, RouterFixture.GatewayToken),
                Configure.GiveUpAndThrowLastAfter(Configure.On<System.Exception>(Configure.Retry), 1),
                realm => new[] { realm.Services.RegisterCallee(proxy, new CapabilityRegistrationInterceptor(new CalleeRegistrationInterceptor(new RegisterOptions()))) },
                Logger.None).Within();
        }

        // The process's side over the router's in-memory transport.
        private static async Task<ISchemaDependenciesProxy> ProcessProxy(RouterFixture router)
        {
            var process = router.Router.CreateChannel(router.Realm, RouterFixture.ConsumerToken);
            await process.Open().Within();
            return process.RealmProxy.Services.GetCalleeProxy<ISchemaDependenciesProxy>();
        }
    }
}
