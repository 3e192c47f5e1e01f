/*
 * Reads an expression select target with an optional alias. The setters are protected so that
 * derived targets can fill the same properties from a different child order.
 */
using System.Linq;
using Irony.Ast;
using Irony.Parsing;

namespace ObmeDor.SqlParser.SyntaxTree.SelectTargetNodes
{
    public class ExpressionSelectTargetNode : SyntaxTreeNode, ISelectTargetNode
    {
        protected override void ReadChildren (ParseTreeNode treeNode)
        {
            // A first child that is not an expression becomes an EmptyNode, so Expression is not
            // null after reading.
            Expression = treeNode.ChildNodes.First ().AstNode as IExpressionNode ?? new EmptyNode ();

            // Alias stays null without a second child.
            if (treeNode.ChildNodes.Count > 1) {
                Alias = ((IdentifierNode)treeNode.ChildNodes.Skip (1).Single ().AstNode).Value;
            }
        }

        public IExpressionNode Expression {
            get;
            protected set;
        }

        public string Alias {
            get;
            protected set;
        }
    }
}
