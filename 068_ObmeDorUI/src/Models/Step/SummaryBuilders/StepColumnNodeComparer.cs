/*
 * Decides how two StepColumnNode versions pair up when summaries are compared, and builds the
 * difference or conflict node for them. Matching trusts the id first and falls back to name or
 * database name, and children are compared one at a time without regard to their order.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Step.SummaryBuilders
{
    public class StepColumnNodeComparer : ISummaryNodeComparer<StepColumnNode>
    {
        public MatchConfidence IsMatch(StepColumnNode from, StepColumnNode to)
        {
            if (from.Id == to.Id)
            {
                return MatchConfidence.Exact;
            }
            else if (from.Name == to.Name || from.DatabaseName == to.DatabaseName)
            {
                return MatchConfidence.Candidate;
            }

            return MatchConfidence.None;
        }

        /// <summary>
        /// AreSame checks only Name. A column with the same id but a new name is an Exact match
        /// that is not the same.
        /// </summary>
        public bool AreSame(StepColumnNode from, StepColumnNode to) => from.Name == to.Name;

        public bool AreChildrenOrdered(StepColumnNode node) => false;

        public CompareChildren ChildComparison(StepColumnNode node) => CompareChildren.Individually;

        public IDifferenceDisplayNode CreateDifferenceNode(StepColumnNode from, StepColumnNode to, IReadOnlyCollection<ISummaryNode> comparedChildren)
            => new StepColumnDiffNode(from.Name, to.Name, comparedChildren);

        public IConflictDisplayNode CreateConflictNode(IReadOnlyCollection<StepColumnNode> versions, IReadOnlyCollection<ISummaryNode> comparedChildren)
            => new StepColumnConflictNode(versions.Select(v => v?.Name).ToList(), comparedChildren);
    }
}
