/*
 * Tells the summary comparison how to match, compare and present process configuration nodes.
 * Matching prefers the id and falls back to the name. A matched pair counts as unchanged when the
 * names are equal. Difference nodes carry a string diff of the two names built by the injected
 * diff builder.
 */
using System.Collections.Generic;
using ObmeDor.Core.IncrementalLoad;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.ConflictNodes;
using Pelvazo.Web.Core.Models.Summaries.DifferenceNodes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.ModelProcess
{
    public class ProcessConfigurationNodeComparer : ISummaryNodeComparer<ProcessConfigurationNode>
    {
        private readonly IStringDiffBuilder _stringDiffBuilder;

        public ProcessConfigurationNodeComparer(IStringDiffBuilder stringDiffBuilder)
        {
            _stringDiffBuilder = stringDiffBuilder;
        }

        public MatchConfidence IsMatch(ProcessConfigurationNode from, ProcessConfigurationNode to)
        {
            // The id is checked first, so a renamed configuration still matches exactly; a
            // different id with the same name is only a candidate.
            if (from.Id == to.Id) return MatchConfidence.Exact;
            if (from.Name == to.Name) return MatchConfidence.Candidate;

            return MatchConfidence.None;
        }

        public bool AreSame(ProcessConfigurationNode from, ProcessConfigurationNode to)
        {
            // Only the name is compared, so two nodes with equal names count as the same even when
            // their ids differ.
            return from.Name == to.Name;
        }

        /// <summary>
        /// Children are treated as unordered, so reordering them alone is not reported as a
        /// difference.
        /// </summary>
        public bool AreChildrenOrdered(ProcessConfigurationNode node) => false;

        public CompareChildren ChildComparison(ProcessConfigurationNode node) => CompareChildren.Individually;

        public IDifferenceDisplayNode CreateDifferenceNode(ProcessConfigurationNode from, ProcessConfigurationNode to, IReadOnlyCollection<ISummaryNode> comparedChildren)
        {
            // The diff covers the names only; differences below this node come through the
            // compared children.
            return new ProcessConfigurationDiffNode(_stringDiffBuilder.Build(from.Name, to.Name), comparedChildren);
        }

        public IConflictDisplayNode CreateConflictNode(IReadOnlyCollection<ProcessConfigurationNode> versions, IReadOnlyCollection<ISummaryNode> comparedChildren)
        {
            return new ConflictNode<ProcessConfigurationNode>(versions, comparedChildren);
        }
    }
}
