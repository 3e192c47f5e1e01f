/*
 * Expression for the current UTC timestamp, typed as SqlDateTimeDataType.Utc, with its SQL written
 * by the generator.
 */
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.SqlGraph.Expressions;

public class QUtcDate : IExpression
{
    /// <inheritdoc />
    public SqlDataType DataType => SqlDateTimeDataType.Utc;

    /// <inheritdoc />
    public string GenerateSql(IQuerySqlGenerator generator)
    {
        return generator.GenerateSql(this);
    }
}
