/*
 * Reads a select target that names a whole table, taken from the first child.
 */
using System.Linq;
using Irony.Ast;
using Irony.Parsing;

namespace ObmeDor.SqlParser.SyntaxTree.SelectTargetNodes
{
    public class TableSelectTargetNode : SyntaxTreeNode, ISelectTargetNode
    {
        protected override void ReadChildren (ParseTreeNode treeNode)
        {
            Table = (ITableNode)treeNode.ChildNodes.First ().AstNode;
        }

        public ITableNode Table {
            get;
            private set;
        }
    }
}
