/*
 * Visitor over the two column-name node kinds: bare names and table-qualified names.
 */
using ObmeDor.SqlParser.SyntaxTree.ColumnNameNodes;


namespace ObmeDor.SqlParser.Visitors;



public interface IColumnNameNodeVisitor<out T>
{
    T Visit(SimpleColumnNameNode simpleColumnNameNode);
    T Visit(QualifiedColumnNameNode qualifiedColumnNameNode);
}
