/*
 * Models a SQL CASE expression: an operand, an ordered list of WHEN/THEN pairs and an ELSE branch.
 * SQL text comes from passing the node to the generator. The type of the whole expression is taken
 * from the first THEN branch.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.SqlGraph.Expressions;

public class QSwitch : IExpression
{
    /// <summary>
    /// Leaves the clause list empty, and nothing shown can fill it afterwards, so DataType would
    /// then throw.
    /// </summary>
    public QSwitch()
    {
    }

    public QSwitch(IExpression caseExpression, IEnumerable<QSwitchWhenThenStatement> whenThenClauses, IExpression elseExpression)
    {
        CaseExpression = caseExpression;
        _whenThenExpressions.AddRange(whenThenClauses);
        ElseExpression = elseExpression;
    }

    public IExpression CaseExpression { get; set; }
    /// <summary>
    /// Builds a new copy on every read, so callers cannot add clauses through it.
    /// </summary>
    public IReadOnlyList<QSwitchWhenThenStatement> WhenThenExpressions => _whenThenExpressions.ToList();
    public IExpression ElseExpression { get; set; }

    /// <inheritdoc />
    public SqlDataType DataType => _whenThenExpressions.First().ThenStatement.DataType;

    public string GenerateSql(IQuerySqlGenerator generator)
    {
        return generator.GenerateSql(this);
    }

    /// <summary>
    /// Filled only by the constructor; DataType calls First() on it, which throws when it is empty.
    /// </summary>
    private readonly IList<QSwitchWhenThenStatement> _whenThenExpressions = new List<QSwitchWhenThenStatement>();
}

/// <summary>
/// One WHEN condition with the THEN result it selects; both properties stay settable.
/// </summary>
public class QSwitchWhenThenStatement
{
    public QSwitchWhenThenStatement()
    {
    }

    public QSwitchWhenThenStatement(IExpression whenStatement, IExpression thenStatement)
    {
        WhenStatement = whenStatement;
        ThenStatement = thenStatement;
    }

    public IExpression WhenStatement { get; set; }
    public IExpression ThenStatement { get; set; }
}
