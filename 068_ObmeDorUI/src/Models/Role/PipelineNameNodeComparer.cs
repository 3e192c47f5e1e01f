/*
 * Compares pipeline name nodes across summaries. It matches them by id first and then by name, and
 * shows changes and conflicts as string diffs of the display name.
 */
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.DifferenceNodes;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Web.Core.Models.Summaries.ConflictNodes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Role
{
    public class PipelineNameNodeComparer : ISummaryNodeComparer<PipelineNameNode>
    {
        private readonly IStringDiffBuilder _stringDiffBuilder;

        public PipelineNameNodeComparer(IStringDiffBuilder stringDiffBuilder)
        {
            _stringDiffBuilder = stringDiffBuilder;
        }

        public MatchConfidence IsMatch(PipelineNameNode from, PipelineNameNode to)
        {
            // Same id is an exact match. Otherwise an equal display name or an equal database name
            // makes a candidate, so a pipeline renamed but still in the same database still pairs
            // up.
            if (from.Id == to.Id) return MatchConfidence.Exact;
            if (from.DisplayName == to.DisplayName || from.DatabaseName == to.DatabaseName)
                return MatchConfidence.Candidate;
            return MatchConfidence.None;
        }

        public bool AreSame(PipelineNameNode @from, PipelineNameNode to)
        {
            // Only the display name decides sameness, so a changed database name on its own shows
            // no difference.
            return @from.DisplayName == to.DisplayName;
        }

        public bool AreChildrenOrdered(PipelineNameNode node)
        {
            return false;
        }

        public CompareChildren ChildComparison(PipelineNameNode node)
        {
            return CompareChildren.Individually;
        }

        public IDifferenceDisplayNode CreateDifferenceNode(PipelineNameNode from, PipelineNameNode to, IReadOnlyCollection<ISummaryNode> comparedChildren)
        {
            // Null values are diffed as empty strings.
            return new StringDiffNode(_stringDiffBuilder.Build(from.Value ?? string.Empty, to.Value ?? string.Empty));
        }

        public IConflictDisplayNode CreateConflictNode(IReadOnlyCollection<PipelineNameNode> versions, IReadOnlyCollection<ISummaryNode> comparedChildren)
        {
            // A null version yields a null value through ?. rather than throwing, and NotNull is
            // applied before the diff is built.
            return new StringConflictNode(_stringDiffBuilder.Build(versions.Select(v => v?.Value).NotNull().ToList()).ToList());
        }
    }
}
