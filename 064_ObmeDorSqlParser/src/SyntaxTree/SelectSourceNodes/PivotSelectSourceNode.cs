/*
 * Reads a PIVOT from three children: the source, an inner node, and a required alias identifier.
 * The inner node supplies the aggregated column, the pivoted column, and a third child whose
 * column-name children form PivotList.
 */
using System.Collections.Generic;
using System.Linq;
using Irony.Ast;
using Irony.Parsing;

namespace ObmeDor.SqlParser.SyntaxTree.SelectSourceNodes
{
    public class PivotSelectSourceNode : SyntaxTreeNode, ISelectSourceNode
    {
        protected override void ReadChildren (ParseTreeNode treeNode)
        {
            Source = (ISelectSourceNode)treeNode.ChildNodes.First ().AstNode;

            var innerParseTreeNode = treeNode.ChildNodes.Skip (1).First ();
            AggregatedColumn = (IColumnNameNode)innerParseTreeNode.ChildNodes.First ().AstNode;
            // Both columns are cast directly, so a non-column AST node throws
            // InvalidCastException.
            PivotedColumn = (IColumnNameNode)innerParseTreeNode.ChildNodes.Skip (1).First ().AstNode;
            // The inner node must have exactly three children. Items of the list that are not
            // column names are dropped.
            PivotList = innerParseTreeNode.ChildNodes.Skip (2).Single ().ChildNodes.Select (n => n.AstNode).OfType<IColumnNameNode> ().ToList ();

            // The alias is not optional here. Single requires exactly three top-level children.
            Alias = ((IdentifierNode)treeNode.ChildNodes.Skip (2).Single ().AstNode).Value;
        }

        public ISelectSourceNode Source {
            get;
            private set;
        }

        public IColumnNameNode AggregatedColumn {
            get;
            private set;
        }

        public IColumnNameNode PivotedColumn {
            get;
            private set;
        }

        public IReadOnlyList<IColumnNameNode> PivotList {
            get;
            private set;
        }

        public string Alias {
            get;
            private set;
        }
    }
}
