using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.ConflictNodes;
using Pelvazo.Web.Core.Models.Summaries.DifferenceNodes;

namespace Pelvazo.Web.Core.Models.Summaries.SummaryNodes
{
    [UsedInTypeScript]
    public class ListNode : CompositeNode
    {
        /// <summary>
        /// Defaults: unordered, with children compared individually. Both settings are fixed once
        /// built.
        /// </summary>
        public ListNode(IEnumerable<ISummaryNode> children, bool ordered = false,
            CompareChildren childComparison = CompareChildren.Individually) : base(children)
        {
            AreChildrenOrdered = ordered;
            ChildComparison = childComparison;
        }

        [CustomTypeScriptType("'listNode'")]
        public override string TemplateName => "listNode";

        /// <summary>
        /// The contents of this node should be shown in a consistent order. For example, a overview should show all
        /// of the databases in the same order. This can be accomplish by setting AreChildrenOrdered = true.
        /// </summary>
        public bool AreChildrenOrdered { get; }

        /// <summary>
        /// This isn't really a user-exposed property. This controls what compare algorithm is used for my children
        /// So A method might want to compare parameters so that the order doesn't matter (the default behavior), or it
        /// might want to display raw text so that the user can see the delta in its entirety.
        /// </summary>
        public CompareChildren ChildComparison { get; }
        
        /// <summary>
        /// Both flags are carried over, so a rebuilt list compares its children the same way.
        /// </summary>
        public override ISummaryNode WithChildren(IEnumerable<ISummaryNode> children)
        {
            return new ListNode(children, this.AreChildrenOrdered, this.ChildComparison);
        }
    }

    public class ListNodeComparer : ISummaryNodeComparer<ListNode>
    {
        public MatchConfidence IsMatch(ListNode from, ListNode to)
        {
            return MatchConfidence.Candidate;
        }

        /// <summary>
        /// Always true, since a list holds no value apart from its children. Any difference shows
        /// up only through them.
        /// </summary>
        public bool AreSame(ListNode from, ListNode to)
        {
            return true;
        }

        public bool AreChildrenOrdered(ListNode node)
        {
            return node.AreChildrenOrdered;
        }

        /// <summary>
        /// Returns the node's own setting, so each list chooses how its children are compared.
        /// </summary>
        public CompareChildren ChildComparison(ListNode node)
        {
            return node.ChildComparison;
        }

        public IDifferenceDisplayNode CreateDifferenceNode(ListNode from, ListNode to,
            IReadOnlyCollection<ISummaryNode> comparedChildren)
        {
            // comparedChildren is not used. The display node receives both whole lists instead.
            return new DisplayGroupedDifferencesNode(from, to);
        }

        public IConflictDisplayNode CreateConflictNode(IReadOnlyCollection<ListNode> versions,
            IReadOnlyCollection<ISummaryNode> comparedChildren)
        {
            // comparedChildren is unused here too. The versions are handed over whole, with any
            // nulls left in place.
            return new DisplayGroupedConflictsNode(versions);
        }
    }
}
