/*
 * Pairs ResourceNodes and builds their difference and conflict display nodes. Matching checks the
 * Id first (Exact), then the Name (Candidate), and otherwise returns None. AreSame looks only at
 * Name, so a matched pair can still count as different. The display nodes carry names, icon URLs
 * and the already compared children.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Web.Core.Models.Summaries.ConflictNodes;
using Pelvazo.Web.Core.Models.Summaries.DifferenceNodes;

namespace Pelvazo.Web.Core.Models.Summaries.SummaryNodes
{
    public class ResourceNodeComparer : ISummaryNodeComparer<ResourceNode>
    {
        public MatchConfidence IsMatch(ResourceNode from, ResourceNode to)
        {
            // For example, Ids 5 and 5 with names "Orders" and "Sales" give Exact, yet AreSame
            // returns false because the names differ.
            if (from.Id == to.Id)
            {
                return MatchConfidence.Exact;
            }

            if (from.Name == to.Name)
            {
                return MatchConfidence.Candidate;
            }

            return MatchConfidence.None;
        }

        public bool AreSame(ResourceNode from, ResourceNode to)
        {
            // IconUrl and Id are ignored here, so a change of icon alone still counts as the same
            // resource.
            return from.Name == to.Name;
        }

        public bool AreChildrenOrdered(ResourceNode node)
        {
            return false;
        }

        public CompareChildren ChildComparison(ResourceNode node)
        {
            return CompareChildren.Individually;
        }

        public IDifferenceDisplayNode CreateDifferenceNode(ResourceNode from, ResourceNode to,
            IReadOnlyCollection<ISummaryNode> comparedChildren)
        {
            return new ResourceDiffNode(from.Name, to.Name, from.IconUrl, to.IconUrl, comparedChildren);
        }

        public IConflictDisplayNode CreateConflictNode(IReadOnlyCollection<ResourceNode> versions,
            IReadOnlyCollection<ISummaryNode> comparedChildren)
        {
            // A null version becomes a null info entry rather than being skipped, so the entries
            // stay aligned with versions.
            var resourceNodeInfos = versions.Select(v => v == null ? null : new ResourceNodeInfo(v.Name, v.IconUrl)).ToList();
            return new ResourceConflictNode(resourceNodeInfos, comparedChildren);
        }
    }
}
