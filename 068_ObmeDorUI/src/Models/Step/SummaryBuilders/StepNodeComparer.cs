/*
 * Tells the summary diff engine how to pair and compare step nodes from two versions, and builds
 * the display nodes for differences and conflicts.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.DifferenceNodes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Step.SummaryBuilders
{
    public class StepNodeComparer : ISummaryNodeComparer<StepNode>
    {
        /// <summary>
        /// An equal Id is an exact match; otherwise an equal Name is only a candidate. For example,
        /// a step renamed from A to B that keeps its Id still matches exactly.
        /// </summary>
        public MatchConfidence IsMatch(StepNode from, StepNode to) =>
            from.Id == to.Id
                ? MatchConfidence.Exact
                : from.Name == to.Name
                    ? MatchConfidence.Candidate
                    : MatchConfidence.None;

        /// <summary>
        /// AreSame compares only Name, so a step matched by Id but renamed counts as changed.
        /// </summary>
        public bool AreSame(StepNode from, StepNode to) => from.Name == to.Name;

        public bool AreChildrenOrdered(StepNode node) => false;
        public CompareChildren ChildComparison(StepNode node) => CompareChildren.Individually;

        public IDifferenceDisplayNode CreateDifferenceNode(StepNode from, StepNode to, IReadOnlyCollection<ISummaryNode> comparedChildren) =>
            new StepDiffNode(from.Name, to.Name, comparedChildren);
        /// <summary>
        /// Entries in versions may be null, and their names pass through as null.
        /// </summary>
        public IConflictDisplayNode CreateConflictNode(IReadOnlyCollection<StepNode> versions, IReadOnlyCollection<ISummaryNode> comparedChildren) =>
            new StepConflictNode(versions.Select(v => v?.Name).ToList(), comparedChildren);
    }
}
