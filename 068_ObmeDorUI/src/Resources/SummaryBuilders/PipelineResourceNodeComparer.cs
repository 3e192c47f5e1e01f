/*
 * Tells the summary diff how to pair and display pipeline resource nodes. It matches nodes by id,
 * or else by name or database name. Two nodes count as the same when their names are equal.
 * Children are compared unordered and one by one. Difference and conflict display nodes are built
 * from names and icon URLs.
 */
using System.Collections.Generic;
using System.Linq;

using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.ConflictNodes;
using Pelvazo.Web.Core.Models.Summaries.DifferenceNodes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Resources.SummaryBuilders
{
    public class PipelineResourceNodeComparer : ISummaryNodeComparer<PipelineResourceNode>
    {
        public MatchConfidence IsMatch(PipelineResourceNode from, PipelineResourceNode to)
        {
            // An equal Id wins before any name check, so a renamed node still matches exactly.
            if (from.Id == to.Id) return MatchConfidence.Exact;
            // Example: different ids but an equal DatabaseName gives Candidate even when the
            // display names differ.
            if (from.Name == to.Name || from.DatabaseName == to.DatabaseName) return MatchConfidence.Candidate;
            return MatchConfidence.None;
        }

        public bool AreSame(PipelineResourceNode from, PipelineResourceNode to)
        {
            return from.Name == to.Name;
        }

        public bool AreChildrenOrdered(PipelineResourceNode node)
        {
            return false;
        }

        public CompareChildren ChildComparison(PipelineResourceNode node)
        {
            return CompareChildren.Individually;
        }

        public IDifferenceDisplayNode CreateDifferenceNode(PipelineResourceNode from, PipelineResourceNode to, IReadOnlyCollection<ISummaryNode> comparedChildren)
        {
            return new ResourceDiffNode(from.Name, to.Name, from.IconUrl, to.IconUrl, comparedChildren);
        }

        public IConflictDisplayNode CreateConflictNode(IReadOnlyCollection<PipelineResourceNode> versions, IReadOnlyCollection<ISummaryNode> comparedChildren)
        {
            // A null version stays a null entry, so each list position still lines up with its
            // version.
            return new ResourceConflictNode(versions.Select(v => v == null ? null : new ResourceNodeInfo(v.Name, v.IconUrl)).ToList(), comparedChildren);
        }
    }
}
