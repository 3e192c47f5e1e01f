/*
 * Supplies the query columns available for a given syntax tree table node.
 */
using ObmeDor.SqlParser.SyntaxTree;

namespace ObmeDor.SqlParser.Visitors;

public interface ITableColumnsProvider
{
    public IQueryColumns GetTableColumns(ITableNode table);
}
