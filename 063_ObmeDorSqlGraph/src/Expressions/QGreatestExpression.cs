/*
 * Represents a greatest-of-several-values expression over a list that must not be empty.
 */
namespace ObmeDor.SqlGraph.Expressions;

using DataTypes;

public class QGreatestExpression: IExpression {
    public IReadOnlyList<IExpression> Expressions { get; }

    public QGreatestExpression(IReadOnlyList<IExpression> expressions) {
        if (expressions.Count == 0) {
            throw new ArgumentException("expressions can't be empty", nameof(expressions));
        }

        Expressions = expressions;
    }

    /// <summary>
    /// The result type is the first expression's type; the other expressions' types are not
    /// compared, so their order matters.
    /// </summary>
    public SqlDataType DataType => Expressions.First().DataType;

    public string GenerateSql(IQuerySqlGenerator generator) {
        return generator.GenerateSql(this);
    }
}
