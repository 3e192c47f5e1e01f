/*
 * Chooses the server name for a configured warehouse server. Match takes its lambdas by position:
 * the sqlServerServer and byoAzureServer cases return ConnectionInfo.Server, while the two
 * provisioned cases return ConnectionInfo.ExternalServer.
 */
using Autofac.AttributeExtensions;
using ObmeDor.UI.Jobs;

namespace ObmeDor.UI.ModelServers
{
    [InstancePerDependency]
    public class TableauWarehouseServerConnection : ITableauWarehouseServerConnection
    {
        public string GetServer(IConfiguredWarehouseServer warehouseServer)
        {
            return warehouseServer.Match
            (
                sqlServerServer => sqlServerServer.ConnectionInfo.Server,
                provisionedAzureSql => provisionedAzureSql.ConnectionInfo.ExternalServer,
                provisionedMsSqlServer => provisionedMsSqlServer.ConnectionInfo.ExternalServer,
                byoAzureServer => byoAzureServer.ConnectionInfo.Server
            );
        }
    }
}
