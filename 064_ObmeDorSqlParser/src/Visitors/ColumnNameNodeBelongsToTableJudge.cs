/*
 * Decides whether a column reference in a query belongs to `_fromTable`, given the alias list the
 * alias collector produces. A bare name is resolved through the query's column list. A qualified
 * name is checked only by its qualifier against the aliases.
 */
using Pelvazo.Collections;
using Pelvazo.Text;
using ObmeDor.SqlParser.SyntaxTree.ColumnNameNodes;


namespace ObmeDor.SqlParser.Visitors;


public class ColumnNameNodeBelongsToTableJudge : IColumnNameNodeVisitor<bool>
{
    private readonly string _fromTable;
    private readonly IReadOnlyList<string> _tableAliases;
    private readonly ITableNameProvider _tableNameProvider;
    private readonly IReadOnlyList<IQueryColumn> _columns;


    public ColumnNameNodeBelongsToTableJudge(string fromTable, IReadOnlyList<string> tableAliases, ITableNameProvider tableNameProvider, IReadOnlyList<IQueryColumn> columns)
    {
        _fromTable = fromTable;
        _tableAliases = tableAliases;
        _tableNameProvider = tableNameProvider;
        _columns = columns;
    }

    public bool Visit(SimpleColumnNameNode simpleColumnNameNode)
    {
        // Columns carrying an alias are excluded, so a select-list alias with the same name is
        // never taken as the source column.
        var column = _columns.SingleOrDefaultIfMore(c => c.Name.EqualsIgnoreCase(simpleColumnNameNode.Name) && !c.HasAlias);
        if (column == null) return false; // cannot find target.

        if (!_tableAliases.Contains(column.TableName, (a, b) => a.EqualsIgnoreCase(b))) return false; // target is not from current table.

        // Both the alias and the underlying database table must match, not the alias alone.
        if (!_fromTable.EqualsIgnoreCase(column.DatabaseTableName)) return false;

        return true;
    }

    public bool Visit(QualifiedColumnNameNode qualifiedColumnNameNode)
    {
        // The qualifier is compared with the aliases, not with the table name. `Orders.Id` is
        // therefore true only when Orders appears unaliased.
        return _tableAliases.Any(t => t.EqualsIgnoreCase(_tableNameProvider.GetTableName(qualifiedColumnNameNode.Table)));
    }
}
