using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace Pelvazo.Web.Core.Models.Summaries.DifferenceNodes
{
    /// <summary>
    /// Turns a comparison tree into the summary nodes the difference and conflict views show (written from its callers,
    /// SummaryDiffer and SummaryTreeSplitter, and the node types beside it): an unchanged node keeps its kind, with its
    /// children translated, under a HasDifferencesMarkerNode saying whether anything below it changed; a changed node
    /// becomes its comparer's difference node (Diff) or conflict node (Conflict); an added or removed node is shown
    /// against an empty node.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IComparisonToSummaryTranslator) })]
    public class ComparisonToSummaryTranslator : IComparisonToSummaryTranslator
    {
        private readonly ISummaryNodeComparer _comparer;

        public ComparisonToSummaryTranslator(ISummaryNodeComparer comparer)
        {
            _comparer = comparer;
        }

        public IReadOnlyCollection<ISummaryNode> ConvertToSummary(IEnumerable<IComparisonNode> comparisons, DifferenceType differenceType) =>
            comparisons.Select(c => Convert(c, differenceType)).ToList();

        private ISummaryNode Convert(IComparisonNode comparison, DifferenceType differenceType)
        {
            var children = ConvertToSummary(comparison.Children, differenceType);
            switch (comparison)
            {
                case MatchingNode matching:
                    return new HasDifferencesMarkerNode(matching.Node.WithChildren(children), matching.HasDifferences);
                case DifferenceNode difference when differenceType == DifferenceType.Conflict:
                    return _comparer.CreateConflictNode(difference.Versions, children);
                case DifferenceNode difference when difference.FromNode == null || difference.ToNode == null:
                    return new DisplayGroupedDifferencesNode(difference.FromNode ?? new EmptyNode(), difference.ToNode ?? new EmptyNode());
                case DifferenceNode difference:
                    return _comparer.CreateDifferenceNode(difference.FromNode, difference.ToNode, children);
                default:
                    throw new InvalidOperationException($"Unknown comparison node {comparison.GetType().Name}");
            }
        }
    }
}
