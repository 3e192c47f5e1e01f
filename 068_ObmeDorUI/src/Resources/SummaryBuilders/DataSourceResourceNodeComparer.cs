/*
 * Tells the summary comparison how to pair and contrast data-source nodes: first by id, then by
 * package and name, with only the name counted when deciding whether two paired nodes are the
 * same.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.ConflictNodes;
using Pelvazo.Web.Core.Models.Summaries.DifferenceNodes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Resources.SummaryBuilders
{
    public class DataSourceResourceNodeComparer : ISummaryNodeComparer<DataSourceResourceNode>
    {
        public MatchConfidence IsMatch(DataSourceResourceNode from, DataSourceResourceNode to)
        {
            // A shared id is an exact match even if the name has changed.
            if (from.Id == to.Id)
            {
                return MatchConfidence.Exact;
            }

            // When the ids differ, package plus name decides. For example, two nodes in package p
            // that are both named Sales are candidates. Two null package ids compare equal here.
            if (from.PackageId == to.PackageId && from.Name == to.Name)
            {
                return MatchConfidence.Candidate;
            }

            return MatchConfidence.None;
        }

        public bool AreSame(DataSourceResourceNode from, DataSourceResourceNode to)
        {
            // Only the name is compared, so nodes that differ just in description, icon or package
            // id still count as the same.
            return from.Name == to.Name;
        }

        public bool AreChildrenOrdered(DataSourceResourceNode node)
        {
            return false;
        }

        public CompareChildren ChildComparison(DataSourceResourceNode node)
        {
            return CompareChildren.Individually;
        }

        public IDifferenceDisplayNode CreateDifferenceNode(
            DataSourceResourceNode @from,
            DataSourceResourceNode to,
            IReadOnlyCollection<ISummaryNode> comparedChildren)
        {
            return new ResourceDiffNode(
                @from.Name,
                to.Name,
                from.IconUrl,
                to.IconUrl,
                comparedChildren);
        }

        public IConflictDisplayNode CreateConflictNode(IReadOnlyCollection<DataSourceResourceNode> versions, IReadOnlyCollection<ISummaryNode> comparedChildren)
        {
            // Null versions stay as null entries, so the list keeps the same length and positions
            // as versions.
            return new ResourceConflictNode(versions.Select(v => v is null ? null : new ResourceNodeInfo(v.Name, v.IconUrl)).ToList(), comparedChildren);
        }
    }
}
