/*
 * Collects every name by which the table `_fromTable` can be referenced in a query. It walks the
 * source tree recursively: table nodes yield a name, and joins, applies, source lists and unions
 * concatenate their children's results in left-to-right order. Pivots and select nodes pass
 * through to their source, while functions and empty nodes contribute nothing. Duplicates are
 * kept, so a self-join `FROM t a JOIN t b` yields ["a", "b"].
 */
using Pelvazo.Collections;
using Pelvazo.Text;
using ObmeDor.SqlParser.SyntaxTree;
using ObmeDor.SqlParser.SyntaxTree.SelectSourceNodes;


namespace ObmeDor.SqlParser.Visitors;

public class AliasRetriever : ISelectSourceNodeVisitor<IReadOnlyList<string>>, IQueryNodeVisitor<IReadOnlyList<string>>
{
    private readonly string _fromTable;
    private readonly ITableNameProvider _tableNameProvider;


    public AliasRetriever(string fromTable, ITableNameProvider tableNameProvider)
    {
        _fromTable = fromTable;
        _tableNameProvider = tableNameProvider;
    }

    public IReadOnlyList<string> Visit(ListSelectSourceNode listSelectSourceNode)
    {
        return listSelectSourceNode.SelectSources.SelectMany(c => c.Accept<IReadOnlyList<string>>(this)).ToList();
    }

    public IReadOnlyList<string> Visit(TableSelectSourceNode tableSelectSourceNode)
    {
        // The comparison is case-insensitive and uses the name returned by the provider, so
        // `dbo.Orders` matches only if the provider reduces it to "Orders".
        if (_tableNameProvider.GetTableName(tableSelectSourceNode.Table).EqualsIgnoreCase(_fromTable))
        {
            // Without an alias, the `_fromTable` spelling is returned rather than the table's own
            // spelling. For example, `FROM orders` with fromTable "Orders" yields "Orders".
            return (tableSelectSourceNode.Alias ?? _fromTable).ToEnumerable();
        }

        return Array.Empty<string>();
    }

    public IReadOnlyList<string> Visit(FunctionSelectSourceNode functionSelectSourceNode)
    {
        return Array.Empty<string>();
    }

    public IReadOnlyList<string> Visit(JoinSelectSourceNode joinSelectSourceNode)
    {
        return joinSelectSourceNode.Left.Accept<IReadOnlyList<string>>(this)
            .Concat(joinSelectSourceNode.Right.Accept<IReadOnlyList<string>>(this)).ToList();
    }

    public IReadOnlyList<string> Visit(ApplySelectSourceNode applySelectSourceNode)
    {
        return applySelectSourceNode.Left.Accept<IReadOnlyList<string>>(this)
                                    .Concat(applySelectSourceNode.Right.Accept<IReadOnlyList<string>>(this))
                                    .ToList();
    }

    public IReadOnlyList<string> Visit(PivotSelectSourceNode pivotSelectSourceNode)
    {
        return pivotSelectSourceNode.Source.Accept<IReadOnlyList<string>>(this);
    }

    public IReadOnlyList<string> Visit(SubQuerySelectSourceNode subQuerySelectSourceNode)
    {
        // The inner aliases are dropped here. Outside the subquery only its own alias names its
        // rows, so one matching reference anywhere inside yields just that single alias.
        if (subQuerySelectSourceNode.InnerQuery.Accept<IReadOnlyList<string>>(this).Any())
        {
            return [subQuerySelectSourceNode.Alias];
        }

        return Array.Empty<string>();
    }

    public IReadOnlyList<string> Visit(EmptyNode emptyNode)
    {
        return Array.Empty<string>();
    }

    public IReadOnlyList<string> Visit(UnionNode unionNode)
    {
        return unionNode.Left.Accept<IReadOnlyList<string>>(this).Concat(unionNode.Right.Accept<IReadOnlyList<string>>(this)).ToList();
    }

    public IReadOnlyList<string> Visit(SelectNode selectNode)
    {
        return selectNode.Source.Accept<IReadOnlyList<string>>(this);
    }
}
