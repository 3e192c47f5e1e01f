/*
 * Exposes a column's name and SQL data type as read-only properties.
 */
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.Relational;
public interface IDataRowColumn
{
    string ColumnName { get; }
    SqlDataType DataType { get; }
}
