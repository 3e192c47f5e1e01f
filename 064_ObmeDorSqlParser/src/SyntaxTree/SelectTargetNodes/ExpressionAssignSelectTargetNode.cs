/*
 * Reads an assignment-style target whose alias comes first and whose expression comes second,
 * which is the reverse of the base order.
 */
using System.Linq;
using Irony.Ast;
using Irony.Parsing;

namespace ObmeDor.SqlParser.SyntaxTree.SelectTargetNodes
{
    public class ExpressionAssignSelectTargetNode : ExpressionSelectTargetNode
    {
        protected override void ReadChildren (ParseTreeNode treeNode)
        {
            Alias = ((IdentifierNode)treeNode.ChildNodes.First ().AstNode).Value;
            // Requires exactly two children. A non-expression AST node becomes an EmptyNode.
            Expression = treeNode.ChildNodes.Skip (1).Single ().AstNode as IExpressionNode ?? new EmptyNode ();
        }
    }
}
