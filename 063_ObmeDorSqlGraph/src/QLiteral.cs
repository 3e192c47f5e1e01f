using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.SqlGraph;

/// <summary>
/// A constant value of a data type, written by the generator in the dialect's literal syntax; a null
/// value is written as NULL.
/// </summary>
public class QLiteral : IExpression
{
    /// <summary>
    /// Without a value the literal is a NULL of the data type.
    /// </summary>
    public QLiteral(SqlDataType dataType, object value = null)
    {
        DataType = dataType;
        Value = value;
    }

    public static QLiteral Null => new QLiteral(null, null);

    public static QLiteral EmptyString => new QLiteral(SqlStringDataType.Default, string.Empty);

    public SqlDataType DataType { get; }

    public object Value { get; }

    /// <summary>
    /// A string typed with exactly its own length.
    /// </summary>
    public static QLiteral Constant(string value) => Constant(value, Math.Max(value.Length, 1));

    public static QLiteral Constant(string value, int length) => new QLiteral(new SqlStringDataType(length), value);

    public static QLiteral Constant(DateTime value) => new QLiteral(new SqlDateTimeDataType(), value);

    public string GenerateSql(IQuerySqlGenerator generator) => generator.GenerateSql(this);
}
