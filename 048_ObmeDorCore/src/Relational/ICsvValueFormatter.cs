/*
 * Formats a value, which may be null, as CSV text for a given SqlDataType.
 */
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.Relational
{
    public interface ICsvValueFormatter
    {
        string FormatValue(SqlDataType dataType, object? value);
    }
}
