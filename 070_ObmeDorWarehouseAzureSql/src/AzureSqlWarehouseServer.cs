/*
 * Builds Azure SQL warehouse connection providers and exposes the Azure SQL query generator. A
 * provider is made by turning server connection details and owner settings into warehouse
 * connection info, which the injected factory then turns into a provider.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Warehouse.AzureSql
{
  /// <summary>
  /// Registered as a single shared instance under the interface, so it must hold no per-owner
  /// state.
  /// </summary>
  [SingleInstance(As = new[] { typeof(IAzureSqlWarehouseServer) })]
  public class AzureSqlWarehouseServer : IAzureSqlWarehouseServer
  {
    private IAzureSqlWarehouseConnectionProviderFactory _warehouseConnectionProviderFactory;

    public AzureSqlWarehouseServer(IAzureSqlWarehouseConnectionProviderFactory warehouseConnectionProviderFactory)
    {
      _warehouseConnectionProviderFactory = warehouseConnectionProviderFactory;
    }

    public IWarehouseConnectionProvider CreateWarehouseConnectionProvider(AzureSqlServerConnectionInfo connectionInfo, AzureSqlWarehouseDatabaseType azureSqlWarehouseDatabaseType, string elasticPoolName, IReadOnlyDatabaseOwner owner, int bulkCopyBatchSize, SupportsAutoIncreaseMaxSize supportsAutoIncreaseMaxSize)
    {
      // Creates a new SupportsAutoIncreaseMaxSize from the incoming value's bool, so the
      // connection info never shares the caller's instance.
      AzureSqlWarehouseConnectionInfo warehouseConnectionInfo = CreateWarehouseConnectionInfo(connectionInfo, azureSqlWarehouseDatabaseType, elasticPoolName, owner, bulkCopyBatchSize, new SupportsAutoIncreaseMaxSize((bool)supportsAutoIncreaseMaxSize));
      return _warehouseConnectionProviderFactory.Create(owner, warehouseConnectionInfo);
    }

    static private AzureSqlWarehouseConnectionInfo CreateWarehouseConnectionInfo(AzureSqlServerConnectionInfo connectionInfo, AzureSqlWarehouseDatabaseType azureSqlWarehouseDatabaseType, string elasticPoolName, IReadOnlyDatabaseOwner databaseOwner, int bulkCopyBatchSize, SupportsAutoIncreaseMaxSize supportsAutoIncreaseMaxSize)
    {
      return new AzureSqlWarehouseConnectionInfo(
          new AzureSqlConnectionInfo(connectionInfo, databaseOwner.DatabaseName),
          azureSqlWarehouseDatabaseType,
          elasticPoolName,
          bulkCopyBatchSize,
          supportsAutoIncreaseMaxSize);
    }

    // A new generator with fresh identifier and type-name generators is built on every access.
    public IQuerySqlGenerator SqlGenerator => new AzureSqlWarehouseQuerySqlGenerator(new ObmeDor.Warehouse.MsSqlServer.MsSqlServerIdentifierSqlGenerator(), AzureSqlWarehouseSchemaInfo.Default, new ObmeDor.Warehouse.MsSqlServer.MsSqlServerQueryDataTypeNameGenerator());
  }
}
