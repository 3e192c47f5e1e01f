/*
 * Builds a join from three children in fixed order: the left source, the right source, then the
 * join condition expression.
 */
using System.Linq;
using Irony.Ast;
using Irony.Parsing;

namespace ObmeDor.SqlParser.SyntaxTree.SelectSourceNodes
{
    public class JoinSelectSourceNode : SyntaxTreeNode, ISelectSourceNode
    {
        protected override void ReadChildren (ParseTreeNode treeNode)
        {
            Left = (ISelectSourceNode)treeNode.ChildNodes.First ().AstNode;
            Right = (ISelectSourceNode)treeNode.ChildNodes.Skip (1).First ().AstNode;
            // Single requires exactly three children, so a join without a condition child throws
            // here.
            Condition = (IExpressionNode)treeNode.ChildNodes.Skip (2).Single ().AstNode;
        }

        public ISelectSourceNode Left {
            get;
            private set;
        }

        public ISelectSourceNode Right {
            get;
            private set;
        }

        public IExpressionNode Condition {
            get;
            private set;
        }
    }
}
