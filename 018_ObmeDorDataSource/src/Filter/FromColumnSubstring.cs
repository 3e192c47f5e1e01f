/*
 * Immutable substring source naming a column together with the column's data type.
 */
using ObmeDor.DataSource.DataTypes;

namespace ObmeDor.DataSource.Filter;

public record FromColumnSubstring(string ColumnName, ISourceDataType ColumnDataType) : ISubstring;
