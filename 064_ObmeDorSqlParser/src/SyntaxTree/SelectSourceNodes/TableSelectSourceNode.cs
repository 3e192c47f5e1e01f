/*
 * Reads a table source whose first child is the table node and whose optional second child is an
 * alias identifier.
 */
using System.Linq;
using Irony.Ast;
using Irony.Parsing;

namespace ObmeDor.SqlParser.SyntaxTree.SelectSourceNodes
{
    public class TableSelectSourceNode : SyntaxTreeNode, ISelectSourceNode
    {
        protected override void ReadChildren (ParseTreeNode treeNode)
        {
            Table = (ITableNode)treeNode.ChildNodes.First ().AstNode;

            // With one child, Alias stays null. With three or more, Single throws.
            if (treeNode.ChildNodes.Count > 1) {
                Alias = ((IdentifierNode)treeNode.ChildNodes.Skip (1).Single ().AstNode).Value;
            }
        }

        public ITableNode Table {
            get;
            private set;
        }

        public string Alias {
            get;
            private set;
        }
    }
}
