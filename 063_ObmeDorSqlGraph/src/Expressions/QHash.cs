/*
 * Wraps one expression in a hash node whose result type is the MD5 hash string type, whatever the
 * input type is.
 */
namespace ObmeDor.SqlGraph.Expressions;

using DataTypes;

public class QHash : IExpression {
    public QHash(IExpression expression) => Expression = expression;

    public IExpression Expression { get; }

    public SqlDataType DataType => SqlStringDataType.Md5Hash;

    public string GenerateSql(IQuerySqlGenerator generator) {
        return generator.GenerateSql(this);
    }
}
