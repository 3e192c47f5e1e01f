using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.SqlParser.SyntaxTree;
using ObmeDor.SqlParser.SyntaxTree.ExpressionNodes;
using ObmeDor.SqlParser.SyntaxTree.SelectSourceNodes;
using ObmeDor.SqlParser.SyntaxTree.SelectTargetNodes;

namespace ObmeDor.SqlParser.Visitors;

/// <summary>
/// Lists the tables a statement or an expression reads: the table of every table select source, wherever it stands
/// (WITH queries first, then the main query; both sides of unions, joins and applies; pivot sources; subqueries in the
/// FROM clause and sub-selects in the targets, WHERE, GROUP BY and ORDER BY expressions and join conditions). Written
/// from 048's SQL validation rules, which look for unparsed pipeline tables and warehouse tables among the references;
/// the walk follows ExplicitlyUsedSourceColumnsProvider's. Tables come in query order, a table read twice twice.
/// </summary>
public class SelectSourceTableReferencesProvider
{
    public IReadOnlyList<ITableNode> GetReferences(StatementNode statement)
        => statement.With
            .SelectMany(with => GetReferences(with.Query))
            .Concat(GetReferences(statement.Query))
            .ToList();

    public IReadOnlyList<ITableNode> GetTableReferences(IExpressionNode expression)
        => expression.Match(
            simpleColumnName => Array.Empty<ITableNode>(),
            qualifiedColumnName => Array.Empty<ITableNode>(),
            count => References(count.Expressions),
            aggregateFunction => References(aggregateFunction.Expressions),
            rankingFunction => References(rankingFunction.Expressions),
            nonDeterministicFunction => References(nonDeterministicFunction.Expressions),
            subSelect => GetReferences(subSelect.Select),
            expressionList => References(expressionList.Expressions),
            empty => Array.Empty<ITableNode>());

    public IReadOnlyList<ITableNode> GetReferences(IQueryNode query)
        => query.Match(
            union => GetReferences(union.Left).Concat(GetReferences(union.Right)).ToList(),
            select => select.Targets.SelectMany(References)
                .Concat(References(select.Source))
                .Concat(GetTableReferences(select.WhereExpression))
                .Concat(GetTableReferences(select.GroupExpression))
                .Concat(GetTableReferences(select.OrderExpression))
                .ToList());

    private IReadOnlyList<ITableNode> References(IEnumerable<IExpressionNode> expressions)
        => expressions.SelectMany(GetTableReferences).ToList();

    private IReadOnlyList<ITableNode> References(ISelectTargetNode target)
        => target.Match(
            expressionSelect => GetTableReferences(expressionSelect.Expression),
            columnSelect => Array.Empty<ITableNode>(),
            allSelect => Array.Empty<ITableNode>(),
            tableSelect => Array.Empty<ITableNode>());

    private IReadOnlyList<ITableNode> References(ISelectSourceNode source)
        => source.Match(
            listSelectSource => listSelectSource.SelectSources.SelectMany(References).ToList(),
            tableSelectSource => new[] { tableSelectSource.Table },
            functionSelectSource => Array.Empty<ITableNode>(),
            joinSelectSource => References(joinSelectSource.Left)
                .Concat(References(joinSelectSource.Right))
                .Concat(GetTableReferences(joinSelectSource.Condition))
                .ToList(),
            applySelectSource => References(applySelectSource.Left).Concat(References(applySelectSource.Right)).ToList(),
            pivotSelectSource => References(pivotSelectSource.Source),
            subquerySelectSource => GetReferences(subquerySelectSource.InnerQuery),
            empty => Array.Empty<ITableNode>());
}
