/*
 * Round-trips a model server state through the model server JSON serializer. The state holds an
 * Azure Analysis Services cube server and a SQL Server warehouse, and the test checks that both
 * halves keep their kind and their connection details.
 */
using GarmeFen.Core;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Resources.Serialization;
using ObmeDor.Warehouse.MsSqlServer;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class ModelServerResourceSerializationTests
    {
        [Fact]
        public void A_model_server_saved_and_loaded_through_its_resource_serializer_keeps_its_cube_and_warehouse_servers()
        {
            // Assigns the process-wide static key provider before any serialization call, as the
            // role serialization test does.
            Pelvazo.Cryptography.EncryptionSettingsProvider.KeyProvider = new Pelvazo.Cryptography.BasicKeyProvider("test key");
            var cube = new AzureAnalysisServicesCubeServerState(
                new AzureAnalysisServicesServerConnectionInfo(
                    new AnalysisServicesQueryOptions(false, 60, true, "Sales", false),
                    new AnalysisServicesServerDetails(),
                    new AzureAnalysisServicesServerConnectionInfoState { Server = "asazure://localhost/cube", ConnectAsAccount = AnalysisServicesLoginType.ServicePrincipal }),
                null, null);
            var warehouse = new MsSqlServerWarehouseServerState(
                new MsSqlServerServerConnectionInfo("localhost", "sa", "secret", DatabaseAuthentication.Sql), 200_000);
            // What MicrosoftModelServerResource stores as its JsonString and reads back.
            var serializer = MicrosoftModelServerJsonDataSerializer.Instance;
            // Serialize and Deserialize run back to back on one instance, so this checks only what
            // survives the stored form, not the storage itself.
            var loaded = serializer.Deserialize(serializer.Serialize(new ModelServerState(cube, warehouse)));

            // IsAssignableFrom accepts any implementation of the interface, so the loaded cube
            // state may be a different concrete class from the one saved.
            var loadedCube = Assert.IsAssignableFrom<IAzureAnalysisServicesCubeServerState>(loaded.Cube);
            Assert.Equal("asazure://localhost/cube", loadedCube.ConnectionInfo.Server);
            Assert.Equal(AnalysisServicesLoginType.ServicePrincipal, loadedCube.ConnectionInfo.ConnectAsAccount);
            var loadedWarehouse = Assert.IsAssignableFrom<IMsSqlServerWarehouseServerState>(loaded.Warehouse);
            Assert.Equal("localhost", loadedWarehouse.ConnectionInfo.Server);
            // The warehouse password comes back as given, unmasked, after the round trip.
            Assert.Equal("secret", loadedWarehouse.ConnectionInfo.Password);
            // The bulk-copy batch size of 200,000 must survive alongside the connection info.
            Assert.Equal(200_000, loadedWarehouse.BulkCopyBatchSize);
        }
    }
}
