using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Warehouse.MsSqlServer
{
    /// <summary>
    /// Names SQL graph data types as SQL Server writes them in casts and column definitions.
    /// </summary>
    public interface IMsSqlServerQueryDataTypeNameGenerator : IDataTypeNameGenerator
    {
    }
}
