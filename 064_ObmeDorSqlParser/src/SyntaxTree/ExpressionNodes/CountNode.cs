/*
 * Fills the argument list of this function node from its own parse node rather than from a nested
 * expression list.
 */
using System.Linq;
using Irony.Ast;
using Irony.Parsing;

namespace ObmeDor.SqlParser.SyntaxTree.ExpressionNodes
{
    public class CountNode : AggregateFunctionNode
    {
        protected override void ReadChildren (ParseTreeNode treeNode)
        {
            // Keeps every child whose AST node implements IExpressionNode, in child order, and
            // skips the others.
            Expressions = treeNode.ChildNodes.Select (n => n.AstNode).OfType<IExpressionNode> ().ToList ();
        }
    }
}
