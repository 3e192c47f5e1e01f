/*
 * Gives function calls their argument list by copying the expressions from the expression list
 * node in the second child.
 */
using System.Linq;
using Irony.Parsing;

namespace ObmeDor.SqlParser.SyntaxTree.ExpressionNodes
{
    public class FunctionNode : ExpressionListNode
    {
        protected override void ReadChildren (ParseTreeNode treeNode)
        {
            // With only one child there is no argument list, and Expressions is not assigned here.
            if (treeNode.ChildNodes.Count > 1) {
                // Single throws if there are more than two children.
                Expressions = ((ExpressionListNode)treeNode.ChildNodes.Skip (1).Single ().AstNode).Expressions.ToList ();
            }
        }
    }
}
