/*
 * Holds the two sources of an apply, taken from the first two children.
 */
using System.Linq;
using Irony.Ast;
using Irony.Parsing;

namespace ObmeDor.SqlParser.SyntaxTree.SelectSourceNodes
{
    public class ApplySelectSourceNode : SyntaxTreeNode, ISelectSourceNode
    {
        protected override void ReadChildren (ParseTreeNode treeNode)
        {
            Left = (ISelectSourceNode)treeNode.ChildNodes.First ().AstNode;
            // First after Skip(1) ignores any children beyond the second.
            Right = (ISelectSourceNode)treeNode.ChildNodes.Skip (1).First ().AstNode;
        }

        public ISelectSourceNode Left {
            get;
            private set;
        }

        public ISelectSourceNode Right {
            get;
            private set;
        }
    }
}
