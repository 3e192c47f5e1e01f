/*
 * Reads a subquery source from two children: the inner query and a required alias identifier.
 */
using System.Linq;
using Irony.Ast;
using Irony.Parsing;

namespace ObmeDor.SqlParser.SyntaxTree.SelectSourceNodes
{
    public class SubQuerySelectSourceNode : SyntaxTreeNode, ISelectSourceNode
    {
        protected override void ReadChildren (ParseTreeNode treeNode)
        {
            InnerQuery = (IQueryNode)treeNode.ChildNodes.First ().AstNode;
            // Single throws unless there are exactly two children.
            Alias = ((IdentifierNode)treeNode.ChildNodes.Skip (1).Single ().AstNode).Value;
        }

        public IQueryNode InnerQuery {
            get;
            private set;
        }

        public string Alias {
            get;
            private set;
        }
    }
}
