/*
 * Formats a value as a string for the given SQL data type.
 */
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Warehouse
{
    public interface IWarehouseQueryValueFormatter
    {
        string FormatValue(SqlDataType dataType, object value);
    }
}
