using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.Relational;

/// <summary>
/// One column of a data table's schema: its name and SQL data type.
/// </summary>
public record DataRowColumn(string ColumnName, SqlDataType DataType) : IDataRowColumn;
