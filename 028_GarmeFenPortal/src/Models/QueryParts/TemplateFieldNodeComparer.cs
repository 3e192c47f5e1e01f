/*
 * Compares template field nodes by caption alone, treats every matched pair as unchanged and their
 * children as an unordered group, and shows differences and conflicts through grouped display
 * nodes built from the matched versions.
 */
using System.Collections.Generic;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.ConflictNodes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.QueryParts
{
    public class TemplateFieldNodeComparer : ISummaryNodeComparer<TemplateFieldNode>
    {
        public MatchConfidence IsMatch(TemplateFieldNode from, TemplateFieldNode to)
        {
            // No other property is checked, so two nodes with equal captions always match exactly.
            if (from.Caption != to.Caption)
                return MatchConfidence.None;

            return MatchConfidence.Exact;
        }

        public bool AreSame(TemplateFieldNode from, TemplateFieldNode to)
        {
            // When we've matched two template field nodes we'll cover anything at the parent level in the
            // value changes, so we won't warrant classifying this node as changed.
            return true;
        }

        /// <summary>
        /// Returns false for every node, so child order is not treated as significant.
        /// </summary>
        public bool AreChildrenOrdered(TemplateFieldNode node)
        {
            return false;
        }

        public CompareChildren ChildComparison(TemplateFieldNode node)
        {
            return CompareChildren.AsGroup;
        }

        /// <summary>
        /// The compared children are not passed on; the grouped node is built from the two versions
        /// only.
        /// </summary>
        public IDifferenceDisplayNode CreateDifferenceNode(TemplateFieldNode from, TemplateFieldNode to, IReadOnlyCollection<ISummaryNode> comparedChildren)
        {
            return new DisplayGroupedDifferencesNode(from, to);
        }

        public IConflictDisplayNode CreateConflictNode(IReadOnlyCollection<TemplateFieldNode> versions, IReadOnlyCollection<ISummaryNode> comparedChildren)
        {
            return new DisplayGroupedConflictsNode(versions);
        }
    }
}
