/*
 * Reads a function used as a row source. The first child is the function call, and an optional
 * second child holds an identifier alias.
 */
using System.Linq;
using Irony.Ast;
using Irony.Parsing;
using ObmeDor.SqlParser.SyntaxTree.ExpressionNodes;

namespace ObmeDor.SqlParser.SyntaxTree.SelectSourceNodes
{
    public class FunctionSelectSourceNode : SyntaxTreeNode, ISelectSourceNode
    {
        protected override void ReadChildren (ParseTreeNode treeNode)
        {
            Function = (FunctionNode)treeNode.ChildNodes.First ().AstNode;

            // Alias stays null when there is only one child. With three or more children, Single
            // throws.
            if (treeNode.ChildNodes.Count > 1) {
                Alias = ((IdentifierNode)treeNode.ChildNodes.Skip (1).Single ().AstNode).Value;
            }
        }

        public FunctionNode Function {
            get;
            private set;
        }

        public string Alias {
            get;
            private set;
        }
    }
}
