using Autofac.AttributeExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Web.Core.Models.Summaries.DifferenceNodes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using Pelvazo.Collections;

namespace Pelvazo.Web.Core.Models.Summaries
{
    /// <summary>
    /// Rebuilds summary trees for a single version out of multi-version comparison trees.
    /// </summary>
    [SingleInstance]
    public class SummaryTreeSplitter
    {
        private readonly ISummaryNodeComparer _comparer;
        private readonly IComparisonToSummaryTranslator _comparisonToSummaryTranslator;

        public SummaryTreeSplitter(ISummaryNodeComparer comparer, IComparisonToSummaryTranslator comparisonToSummaryTranslator)
        {
            _comparer = comparer;
            _comparisonToSummaryTranslator = comparisonToSummaryTranslator;
        }

        public bool CompareChildrenAsGroup(ISummaryNode summaryNode)
        {
            return _comparer.ChildComparison(summaryNode) == CompareChildren.AsGroup;
        }

        public ISummaryNode DifferenceSummary(ISummaryNode fromItem, IEnumerable<IComparisonNode> comparedChildren, Index versionIndex, DifferenceType differenceType)
        {
            // A two-version extraction, used where only a before and after are shown.
            return fromItem.WithChildren(
                _comparisonToSummaryTranslator.ConvertToSummary(comparedChildren.SelectMany(c => ExtractVersion(c, versionIndex, versionIndex, 2)), differenceType)
            );
        }

        public ISummaryNode ConflictSummary(ISummaryNode fromItem, IEnumerable<IComparisonNode> comparedChildren, Index sourceIndex, Index targetIndex, int targetVersionCount)
        {
            return fromItem.WithChildren(
                _comparisonToSummaryTranslator.ConvertToSummary(comparedChildren.SelectMany(c => ExtractVersion(c, sourceIndex, targetIndex, targetVersionCount)), DifferenceType.Conflict)
            );
        }

        /// <summary>
        /// Converts a <see cref="IComparisonNode"/> into a single version comparison, by traversing the tree and extracting the relevant version by <paramref name="sourceIndex"/>.
        /// The resulting <see cref="DifferenceNode"/> will populate its Versions property according to the <paramref name="targetIndex"/>.
        /// Returns an empty enumerable if trying to access a version which doesn't exist as a way of filtering out insertions/deletions from the change tree.
        /// </summary>
        private static IEnumerable<IComparisonNode> ExtractVersion(IComparisonNode comparison, Index sourceIndex, Index targetIndex, int targetVersionCount)
        {
            return comparison switch
            {
                DifferenceNode n => n.Versions.ElementAtOrDefault(sourceIndex.GetOffset(n.Versions.Count)).Maybe().Select(extractedVersion =>
                {
                    // Other slots stay null; for example source ^1, target 0 and count 3 give [v,
                    // null, null].
                    var versions = new ISummaryNode[targetVersionCount];
                    versions[targetIndex.GetOffset(versions.Length)] = extractedVersion;
                    return new DifferenceNode(versions, Enumerable.Empty<IComparisonNode>());
                }),
                MatchingNode n => new MatchingNode(n.Node, n.Children.SelectMany(c => ExtractVersion(c, sourceIndex, targetIndex, targetVersionCount)).ToList()).Maybe(),
                _ => throw new InvalidOperationException()
            };
        }
    }
}
