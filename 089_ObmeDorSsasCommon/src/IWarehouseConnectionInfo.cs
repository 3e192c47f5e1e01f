using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Ssas.Common
{
    /// <summary>
    /// How an Analysis Services server reaches the warehouse a cube reads from: the connection strings for a
    /// multidimensional data source, a tabular data source and a Power BI data source, the managed provider the data
    /// source names, the account it connects as, and how the warehouse names its tables.
    /// </summary>
    public interface IWarehouseConnectionInfo
    {
        string AnalysisServicesConnectionString { get; }

        string TabularConnectionString { get; }

        string PowerBIConnectionString { get; }

        string AnalysisServicesManagedProvider { get; }

        ImpersonationContext GetImpersonationContext();

        INamedTableIdResolver SchemaInfo { get; }
    }
}
