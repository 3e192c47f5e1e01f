using GarmeFen.Core.Settings;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Warehouse.AzureSql
{
    /// <summary>
    /// An Azure SQL server as warehouse host: a connection provider for an owner's warehouse database on it, and the
    /// SQL generator its queries are written with.
    /// </summary>
    public interface IAzureSqlWarehouseServer
    {
        IWarehouseConnectionProvider CreateWarehouseConnectionProvider(AzureSqlServerConnectionInfo connectionInfo,
            AzureSqlWarehouseDatabaseType azureSqlWarehouseDatabaseType, string elasticPoolName, IReadOnlyDatabaseOwner owner,
            int bulkCopyBatchSize, SupportsAutoIncreaseMaxSize supportsAutoIncreaseMaxSize);

        IQuerySqlGenerator SqlGenerator { get; }
    }
}
