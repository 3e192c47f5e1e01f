/*
 * Presents an Azure SQL warehouse database as the source that Analysis Services models read from.
 * Every connection string is derived from the wrapped connection info on each access.
 */
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.Ssas.Common;
using ObmeDor.Warehouse.AzureSql;

namespace ObmeDor.UI.ModelServers;

public class AzureSqlAnalysisServicesWarehouseConnectionInfo : IWarehouseConnectionInfo
{
    public AzureSqlAnalysisServicesWarehouseConnectionInfo(AzureSqlConnectionInfo databaseConnectionInfo)
    {
        DatabaseConnectionInfo = databaseConnectionInfo;
    }

    public string AnalysisServicesConnectionString => AzureSqlConnectionStringBuilder.AnalysisServicesConnectionString(DatabaseConnectionInfo);
    /// <summary>
    /// Uses the same builder call as the Analysis Services string, so both properties always return
    /// identical text.
    /// </summary>
    public string TabularConnectionString => AzureSqlConnectionStringBuilder.AnalysisServicesConnectionString(DatabaseConnectionInfo);
    public string PowerBIConnectionString => AzureSqlConnectionStringBuilder.AnalysisServicesConnectionStringForPowerBI(DatabaseConnectionInfo);
    public string AnalysisServicesManagedProvider => "System.Data.SqlClient";
    /// <summary>
    /// Returns a new, default impersonation context on each call.
    /// </summary>
    public ImpersonationContext GetImpersonationContext()
    {
        return new ImpersonationContext();
    }

    public INamedTableIdResolver SchemaInfo => AzureSqlWarehouseSchemaInfo.Default;

    private AzureSqlConnectionInfo DatabaseConnectionInfo { get; }
}
