/*
 * Wraps one expression in a negation node that reports the wrapped expression's data type, read
 * again on each access.
 */
namespace ObmeDor.SqlGraph.Expressions;

using DataTypes;

public class QNegate : IExpression {
    public QNegate(IExpression expression) => Expression = expression;

    public IExpression Expression { get; }

    public SqlDataType DataType => Expression.DataType;

    public string GenerateSql(IQuerySqlGenerator generator) {
        return generator.GenerateSql(this);
    }
}
