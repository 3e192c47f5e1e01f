using System;
using System.Linq;
using ObmeDor.SqlParser.SyntaxTree.ColumnNameNodes;


namespace ObmeDor.SqlParser.Visitors;

/// <summary>
/// Resolves a column reference in a select target to the query column it names.
/// </summary>
internal class ColumnNameNodeSelectTargetColumnProvider : IColumnNameNodeVisitor<IQueryColumn>
{
    private readonly IQueryColumns _fromColumns;
    private readonly ITableNameProvider _tableNameProvider;


    public ColumnNameNodeSelectTargetColumnProvider(IQueryColumns fromColumns, ITableNameProvider tableNameProvider)
    {
        _fromColumns = fromColumns;
        _tableNameProvider = tableNameProvider;
    }

    public IQueryColumn Visit(SimpleColumnNameNode simpleColumnNameNode)
    {
        // Case-insensitive name match; with no match a bare column is created.
        // If two source columns share the name, the reference is ambiguous and a bare column is created.
        var matches = _fromColumns.Columns.Where(c => string.Equals(c.Name, simpleColumnNameNode.Name, StringComparison.OrdinalIgnoreCase)).Take(2).ToList();
        return matches.Count == 1 ? matches[0] : new QueryColumn(simpleColumnNameNode.Name);
    }

    public IQueryColumn Visit(QualifiedColumnNameNode qualifiedColumnNameNode)
    {
        // A qualified name is never looked up; it always yields a new column carrying its table
        // name.
        return new QueryColumn(qualifiedColumnNameNode.Name, _tableNameProvider.GetTableName(qualifiedColumnNameNode.Table));
    }
}
