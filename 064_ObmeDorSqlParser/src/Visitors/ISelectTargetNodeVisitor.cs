/*
 * Visitor over select-list item kinds: expressions, single columns, and wildcard targets for all
 * columns or for one table's columns.
 */
using ObmeDor.SqlParser.SyntaxTree;
using ObmeDor.SqlParser.SyntaxTree.SelectTargetNodes;


namespace ObmeDor.SqlParser.Visitors;



public interface ISelectTargetNodeVisitor<out T>
{
    T Visit(ExpressionSelectTargetNode expressionSelectTargetNode);
    T Visit(ColumnSelectTargetNode columnSelectTargetNode);
    T Visit(AllSelectTargetNode allSelectTargetNode);
    T Visit(TableSelectTargetNode tableSelectTargetNode);
}
