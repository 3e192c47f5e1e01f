namespace ObmeDor.SqlGraph.Expressions;

using DataTypes;

/// <summary>
/// Aggregate functions; callers name some of them in more than one way, every such name standing for
/// the same function.
/// </summary>
public enum AggregationFunction
{
    Count,
    CountDistinct,
    Minimum,
    Maximum,
    Sum,

    Distinct = CountDistinct,
    Min = Minimum,
    Max = Maximum,
}

/// <summary>
/// An aggregate over an expression. Counts are integers; the other functions keep the type of the
/// expression they aggregate.
/// </summary>
public class QAggregateExpression : IExpression
{
    public QAggregateExpression(IExpression expression, AggregationFunction aggregationFunction)
    {
        Expression = expression;
        AggregationFunction = aggregationFunction;
    }

    public IExpression Expression { get; }

    public AggregationFunction AggregationFunction { get; }

    public SqlDataType DataType =>
        AggregationFunction is AggregationFunction.Count or AggregationFunction.CountDistinct
            ? new SqlIntegerDataType()
            : Expression.DataType;

    public string GenerateSql(IQuerySqlGenerator generator) => generator.GenerateSql(this);
}

/// <summary>
/// ROW_NUMBER() over partitions of columns in an order.
/// </summary>
public class QRowNumber : IExpression
{
    public QRowNumber(IEnumerable<QColumnBase> partitionColumns, IEnumerable<QOrderBy> orderBys)
    {
        PartitionColumns = partitionColumns.ToList();
        OrderBys = orderBys.ToList();
    }

    public IReadOnlyList<QColumnBase> PartitionColumns { get; }

    public IReadOnlyList<QOrderBy> OrderBys { get; }

    public SqlDataType DataType => new SqlIntegerDataType();

    public string GenerateSql(IQuerySqlGenerator generator) => generator.GenerateSql(this);
}

/// <summary>
/// The value of an expression in the next row of its partition, NULL in the last row.
/// </summary>
public class QLead : IExpression
{
    public QLead(IExpression valueExpression, IEnumerable<IExpression> partitionColumns, IEnumerable<QOrderBy> orderBys)
    {
        ValueExpression = valueExpression;
        PartitionColumns = partitionColumns.ToList();
        OrderBys = orderBys.ToList();
    }

    public IExpression ValueExpression { get; }

    public IReadOnlyList<IExpression> PartitionColumns { get; }

    public IReadOnlyList<QOrderBy> OrderBys { get; }

    public SqlDataType DataType => ValueExpression.DataType;

    public string GenerateSql(IQuerySqlGenerator generator) => generator.GenerateSql(this);
}
