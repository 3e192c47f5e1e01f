/*
 * Maps one select-list item to the columns it names explicitly. Expression items are handed to the
 * expression column provider. Single-column items are passed to the column-name visitor, and its
 * result is turned into a list. Wildcard items for all columns or for one table's columns name no
 * column themselves, so they yield an empty list.
 */
using Pelvazo.Collections;
using ObmeDor.SqlParser.SyntaxTree.SelectTargetNodes;


namespace ObmeDor.SqlParser.Visitors;

public class ExplicitlyUsedColumnsProvider : ISelectTargetNodeVisitor<IReadOnlyList<IExplicitlyUsedColumn>>
{
    private readonly ColumnNameNodeExplicitlyUsedColumnProvider _columnNameNodeExplicitlyUsedColumnProvider;
    private readonly ExplicitlyUsedIExpressionColumnsProvider _explicitlyUsedIExpressionColumnsProvider;


    public ExplicitlyUsedColumnsProvider(ColumnNameNodeExplicitlyUsedColumnProvider columnNameNodeExplicitlyUsedColumnProvider,
                                         ExplicitlyUsedIExpressionColumnsProvider explicitlyUsedIExpressionColumnsProvider)
    {
        _columnNameNodeExplicitlyUsedColumnProvider = columnNameNodeExplicitlyUsedColumnProvider;
        _explicitlyUsedIExpressionColumnsProvider = explicitlyUsedIExpressionColumnsProvider;
    }

    public IReadOnlyList<IExplicitlyUsedColumn> Visit(ExpressionSelectTargetNode expressionSelectTargetNode)
    {
        return _explicitlyUsedIExpressionColumnsProvider.GetExplicitlyUsedColumns(expressionSelectTargetNode.Expression);
    }

    public IReadOnlyList<IExplicitlyUsedColumn> Visit(ColumnSelectTargetNode columnSelectTargetNode)
    {
        // The column-name visitor returns at most one column, and this call turns that result into
        // a list.
        return columnSelectTargetNode.ColumnName.Accept(_columnNameNodeExplicitlyUsedColumnProvider).ToEnumerableOrEmpty();
    }

    /// <summary>
    /// `*` names no column explicitly, so any columns it expands to are not reported here.
    /// </summary>
    public IReadOnlyList<IExplicitlyUsedColumn> Visit(AllSelectTargetNode allSelectTargetNode)
    {
        return Array.Empty<IExplicitlyUsedColumn>();
    }

    public IReadOnlyList<IExplicitlyUsedColumn> Visit(TableSelectTargetNode tableSelectTargetNode)
    {
        return Array.Empty<IExplicitlyUsedColumn>();
    }
}
