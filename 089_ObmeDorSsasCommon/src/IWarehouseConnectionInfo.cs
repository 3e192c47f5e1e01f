using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Ssas.Common
{
    /// <summary>
    /// How Analysis Services (multidimensional, tabular or Power BI) reaches a model's warehouse: the
    /// connection strings and provider it puts into its data sources, the account it impersonates,
    /// and the warehouse's schema names.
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
