/*
 * A column given by its name and its SqlGraph data type.
 */
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Warehouse
{
    public interface ISqlColumn
    {
        string ColumnName { get; }

        SqlDataType DataType { get; }
    }
}
