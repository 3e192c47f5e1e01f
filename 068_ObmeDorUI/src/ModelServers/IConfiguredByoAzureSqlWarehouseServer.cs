/*
 * Configured Byo Azure SQL warehouse server with read-only connection info, bulk copy batch size
 * and the last connection-test settings summary, which may be null.
 * IByoAzureSqlWarehouseServerState carries the same three values as settable properties.
 */
using JetBrains.Annotations;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using ObmeDor.Warehouse.AzureSql;

namespace ObmeDor.UI.ModelServers
{
    public interface IConfiguredByoAzureSqlWarehouseServer : IConfiguredWarehouseServer, Core.Warehouse.IWarehouseServer
    {
        AzureSqlServerConnectionInfo ConnectionInfo { get; }
        int BulkCopyBatchSize { get; }

        [CanBeNull]
        AzureSqlServerConnectionSettingSummary LastWarehouseTestConnectionSettingsSummary { get; }
    }
}
