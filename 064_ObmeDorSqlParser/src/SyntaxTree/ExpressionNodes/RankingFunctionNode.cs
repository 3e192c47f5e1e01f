/*
 * Builds a ranking function's arguments directly from its own children.
 */
using System.Linq;
using Irony.Ast;
using Irony.Parsing;

namespace ObmeDor.SqlParser.SyntaxTree.ExpressionNodes
{
    public class RankingFunctionNode : FunctionNode
    {
        protected override void ReadChildren (ParseTreeNode treeNode)
        {
            // Keeps only the children whose AST node is an expression, in order.
            Expressions = treeNode.ChildNodes.Select (n => n.AstNode).OfType<IExpressionNode> ().ToList ();
        }
    }
}
