using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Models.Summaries.SummaryNodes
{
    [UsedInTypeScript]
    public class InlineListNode : CompositeNode
    {
        /// <summary>
        /// The ordering flag is fixed at construction. WithChildren passes it on, so a rebuilt node
        /// keeps the same rule.
        /// </summary>
        public InlineListNode(bool ordered, IEnumerable<ISummaryNode> children) : base(children)
        {
            AreChildrenOrdered = ordered;
        }

        public InlineListNode(bool ordered, params ISummaryNode[] children) : this(ordered, children.AsEnumerable())
        {
        }

        [CustomTypeScriptType("'inlineListNode'")]
        public override string TemplateName => "inlineListNode";

        /// <summary>
        /// The contents of this node should be shown in a consistent order. For example, a overview should show all
        /// of the databases in the same order. This can be accomplish by setting AreChildrenOrdered = true.
        /// </summary>
        public bool AreChildrenOrdered { get; }


        public override ISummaryNode WithChildren(IEnumerable<ISummaryNode> children)
        {
            return new InlineListNode(AreChildrenOrdered, children);
        }
    }

    public class InlineListNodeComparer : SummaryNodeComparer<InlineListNode>
    {
        /// <summary>
        /// An inline list has no key or caption, so any two may pair.
        /// </summary>
        public override MatchConfidence IsMatch(InlineListNode @from, InlineListNode to)
        {
            return MatchConfidence.Candidate;
        }

        /// <summary>
        /// Overridden so that each node's own flag decides whether its children are compared in
        /// order.
        /// </summary>
        public override bool AreChildrenOrdered(InlineListNode node)
        {
            return node.AreChildrenOrdered;
        }
    }
}
