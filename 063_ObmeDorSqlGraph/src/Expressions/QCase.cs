namespace ObmeDor.SqlGraph.Expressions;

using DataTypes;

/// <summary>
/// A searched CASE: the result of the first clause whose condition holds, else the else expression
/// (NULL without one). Its data type is that of the first result of a known type.
/// </summary>
public class QCase : IExpression
{
    private readonly List<QCaseWhenThenStatement> _whenThenExpressions = new List<QCaseWhenThenStatement>();

    public QCase()
    {
    }

    public QCase(IEnumerable<QCaseWhenThenStatement> whenThenClauses, IExpression elseExpression = null)
    {
        _whenThenExpressions.AddRange(whenThenClauses);
        ElseExpression = elseExpression;
    }

    public IReadOnlyList<QCaseWhenThenStatement> WhenThenExpressions => _whenThenExpressions;

    public IExpression ElseExpression { get; set; }

    public SqlDataType DataType => _whenThenExpressions.Select(c => c.ThenStatement).Append(ElseExpression).Select(e => e?.DataType).FirstOrDefault(t => t != null);

    public void AddWhenThenClause(IConstraint whenStatement, IExpression thenStatement) =>
        _whenThenExpressions.Add(new QCaseWhenThenStatement(whenStatement, thenStatement));

    public string GenerateSql(IQuerySqlGenerator generator) => generator.GenerateSql(this);
}

public class QCaseWhenThenStatement
{
    public QCaseWhenThenStatement(IConstraint whenStatement, IExpression thenStatement)
    {
        WhenStatement = whenStatement;
        ThenStatement = thenStatement;
    }

    public IConstraint WhenStatement { get; }

    public IExpression ThenStatement { get; }
}
