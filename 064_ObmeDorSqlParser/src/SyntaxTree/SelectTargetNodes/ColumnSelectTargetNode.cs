/*
 * Reads a column select target. The first child is the column name, and an optional second child
 * is the alias identifier.
 */
using System.Linq;
using Irony.Ast;
using Irony.Parsing;

namespace ObmeDor.SqlParser.SyntaxTree.SelectTargetNodes
{
    public class ColumnSelectTargetNode : SyntaxTreeNode, ISelectTargetNode
    {
        protected override void ReadChildren (ParseTreeNode treeNode)
        {
            ColumnName = (IColumnNameNode)treeNode.ChildNodes.First ().AstNode;
            // Alias remains null when there is only one child. Single throws if there are more
            // than two.
            if (treeNode.ChildNodes.Count > 1) {
                Alias = ((IdentifierNode)treeNode.ChildNodes.Skip (1).Single ().AstNode).Value;
            }
        }

        public IColumnNameNode ColumnName {
            get;
            private set;
        }

        public string Alias {
            get;
            private set;
        }
    }
}
