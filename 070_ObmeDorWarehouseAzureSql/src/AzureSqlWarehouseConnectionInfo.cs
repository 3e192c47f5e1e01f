namespace ObmeDor.Warehouse.AzureSql;

using GarmeFen.Core.Settings;

/// <summary>
/// Contains all information required to connect to an Azure SQL warehouse
/// </summary>
public class AzureSqlWarehouseConnectionInfo
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AzureSqlWarehouseConnectionInfo"/> class.
    /// </summary>
    /// <param name="databaseConnectionInfo">The connection info required to connect to a database.</param>
    /// <param name="azureSqlWarehouseDatabaseType">The DTU Azure Database Service Level Objective.</param>
    /// <param name="elasticPoolName">The name of the Database Elastic for Azure SQL Premium as warehouse source.</param>
    /// <param name="bulkCopyBatchSize">The amount of rows transferred in each batch when data is loaded into the warehouse via SQLBulkCopy.</param>
    /// <param name="supportsAutoIncreaseMaxSize">Setting to check whether an Azure SQL Database supports automatically increasing its MaxSize if necessary.</param>
    public AzureSqlWarehouseConnectionInfo(
        AzureSqlConnectionInfo databaseConnectionInfo,
        AzureSqlWarehouseDatabaseType azureSqlWarehouseDatabaseType,
        string elasticPoolName,
        int bulkCopyBatchSize,
        SupportsAutoIncreaseMaxSize supportsAutoIncreaseMaxSize)
    {
        // Values are stored as given with no validation; a null elastic pool name is only noticed
        // when an elastic pool database is created.
        this.DatabaseConnectionInfo = databaseConnectionInfo;
        // This tier decides which CREATE DATABASE form is used; an unlisted value makes database
        // creation throw ArgumentOutOfRangeException.
        this.AzureSqlWarehouseDatabaseType = azureSqlWarehouseDatabaseType;
        this.ElasticPoolName = elasticPoolName;
        // Handed to the warehouse command executor unchanged; no range check is made here, so zero
        // or negative values are passed through.
        this.BulkCopyBatchSize = bulkCopyBatchSize;
        this.SupportsAutoIncreaseMaxSize = supportsAutoIncreaseMaxSize;
    }

    /// <summary>
    /// Gets the connection info required to connect to a database.
    /// </summary>
    public AzureSqlConnectionInfo DatabaseConnectionInfo { get; }

    /// <summary>
    /// Gets the DTU Azure Database Service Level Objective.
    /// </summary>
    public AzureSqlWarehouseDatabaseType AzureSqlWarehouseDatabaseType { get; }

    /// <summary>
    /// Gets the name of the Database Elastic for Azure SQL Premium as warehouse source.
    /// </summary>
    public string ElasticPoolName { get; }

    /// <summary>
    /// Gets the amount of rows transferred in each batch when data is loaded into the warehouse via SQLBulkCopy.
    /// </summary>
    public int BulkCopyBatchSize { get; }

    /// <summary>
    /// Setting to check whether an Azure SQL Database supports automatically increasing its MaxSize if necessary.
    /// </summary>
    public SupportsAutoIncreaseMaxSize SupportsAutoIncreaseMaxSize { get; }
}
