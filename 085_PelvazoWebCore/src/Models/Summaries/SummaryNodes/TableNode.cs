using System.Collections.Generic;
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Models.Summaries.SummaryNodes
{
    [UsedInTypeScript]
    public class TableNode : CompositeNode
    {
        /// <summary>
        /// The public constructors accept only row nodes. The protected one lets derived tables
        /// hold any ISummaryNode.
        /// </summary>
        public TableNode(params ITableRowNode[] children) : base(children)
        {
        }

        public TableNode(IEnumerable<ITableRowNode> children) : base(children)
        {
        }

        /// <summary>
        /// Used by derived classes. This is for when a specific type of child doesn't matter for the table.
        /// For example, The base TableNode can only show PropertyRowNode's. But derived class ConflictableTableNode
        /// can have any ISummaryNode for the child. Since it wants to show conflicts.
        ///
        /// Note: that any derived classes will just show their children raw, so it will only look good if their
        /// children has a template made for it.
        /// </summary>
        /// <param name="children"></param>
        protected TableNode(IEnumerable<ISummaryNode> children) : base(children)
        {
        }


        [CustomTypeScriptType("'tableNode'")] public override string TemplateName => "tableNode";


        /// <summary>
        /// This binds to the protected ISummaryNode constructor, so the result is always a plain
        /// TableNode. A derived table loses its own type unless it overrides this method.
        /// </summary>
        public override ISummaryNode WithChildren(IEnumerable<ISummaryNode> children)
        {
            return new TableNode(children);
        }
    }

    public class TableNodeComparer : SummaryNodeComparer<TableNode>
    {
        /// <summary>
        /// Tables have no identity, so any two may pair.
        /// </summary>
        public override MatchConfidence IsMatch(TableNode from, TableNode to)
        {
            return MatchConfidence.Candidate;
        }
    }
}
