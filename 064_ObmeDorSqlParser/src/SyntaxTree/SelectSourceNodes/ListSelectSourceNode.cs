/*
 * Collects every child whose AST node is a select source, as the items of a FROM list.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Irony.Ast;
using Irony.Parsing;

namespace ObmeDor.SqlParser.SyntaxTree.SelectSourceNodes
{
    [DebuggerDisplay("FROM")]
    public class ListSelectSourceNode : SyntaxTreeNode, ISelectSourceNode
    {
        protected override void ReadChildren (ParseTreeNode treeNode)
        {
            // This query is deferred. It re-runs over ChildNodes on each enumeration and is not
            // copied into a list.
            SelectSources = treeNode.ChildNodes.Select (n => n.AstNode).OfType<ISelectSourceNode> ();
        }

        public IEnumerable<ISelectSourceNode> SelectSources {
            get;
            private set;
        }
    }
}
