/*
 * Merges a list of earlier comparison trees with a list of newer ones into one list whose
 * difference nodes hold versionCount versions: the earlier side fills the first versionCount - 1
 * slots and the newer side supplies the last. ListComparison pairs items through the inner
 * comparer, which matches them by a representative summary node, and calls back into it for items
 * found on one side only or on both. Merging an item first compares its children the same way, so
 * whole trees merge recursively. Each version is then rebuilt through the splitter so that its
 * children show that same version slot.
 */
using Autofac.AttributeExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Web.Core.Models.Summaries.DifferenceNodes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using Pelvazo.Collections;
using Pelvazo.Utilities;

namespace Pelvazo.Web.Core.Models.Summaries
{
    [SingleInstance(As = new[] { typeof(ISummaryChangeComparer) })]
    public class SummaryChangeComparer : ISummaryChangeComparer
    {
        private readonly ISummaryNodeComparer _comparer;
        private readonly SummaryTreeSplitter _splitter;

        public SummaryChangeComparer(ISummaryNodeComparer comparer, SummaryTreeSplitter splitter)
        {
            _comparer = comparer;
            _splitter = splitter;
        }

        public IReadOnlyCollection<IComparisonNode> CompareChanges(IReadOnlyCollection<IComparisonNode> previousChanges, IReadOnlyCollection<IComparisonNode> nextChanges, int versionCount)
        {
            // A fresh inner comparer per call carries versionCount, keeping the shared single
            // instance free of per-call state.
            var changeComparer = new InnerSummaryChangeComparer(_comparer, _splitter, versionCount);

            // Top-level items are compared in order; nested levels ask the node comparer whether
            // their children are ordered.
            return ListComparison.CompareTo(previousChanges, nextChanges, changeComparer, changeComparer, ordered: true).ToList();
        }

        /// <summary>
        /// Populates the N versions of a newly compared summary node by making each version of the 'from' node its own summary tree,
        /// and merges in the 'to' version to the end together with all the relevant children comparisons.
        /// </summary>
        private class InnerSummaryChangeComparer : IComparer<IComparisonNode>, IDifferenceFactory<IComparisonNode>
        {
            private readonly ISummaryNodeComparer _comparer;
            private readonly SummaryTreeSplitter _splitter;
            private readonly int _versionCount;

            public InnerSummaryChangeComparer(ISummaryNodeComparer comparer, SummaryTreeSplitter splitter, int versionCount)
            {
                _comparer = comparer;
                _splitter = splitter;
                _versionCount = versionCount;
            }

            public MatchConfidence IsMatch(IComparisonNode from, IComparisonNode to)
            {
                return _comparer.IsMatch(RepresentativeSummaryNode(from), RepresentativeSummaryNode(to));
            }

            /// <summary>
            /// A difference node is represented by the first of its versions left after NotNull, so
            /// a null leading slot does not prevent matching.
            /// </summary>
            private static ISummaryNode RepresentativeSummaryNode(IComparisonNode comparison)
            {
                return comparison switch
                {
                    DifferenceNode n => n.Versions.NotNull().First(),
                    MatchingNode n => n.Node,
                    _ => throw new InvalidOperationException()
                };
            }

            /// <summary>
            /// Called for items found only in the newer list. A newer difference becomes a matching
            /// node of its second version, with its children compared against nothing.
            /// </summary>
            public Maybe<IComparisonNode> Added(IComparisonNode item)
            {
                return item switch
                {
                    DifferenceNode d => d.ToNode is ISummaryNode n
                        ? new MatchingNode(n, ComparedChildren(fromItem: null, item))
                        : Maybe.None<IComparisonNode>() // Deletes are summarised by their children
                    ,
                    MatchingNode m => m, // Previous comparison remains unchanged
                    _ => throw new InvalidOperationException()
                };
            }

            /// <summary>
            /// Called for items found only in the earlier list: their earlier versions are kept and
            /// the last slot is left null. A matching node is spread over versionCount - 1
            /// identical slots, so with versionCount 3 a node M yields M, M, null.
            /// </summary>
            public IComparisonNode Removed(IComparisonNode item)
            {
                return item switch
                {
                    DifferenceNode d => MergedDifference(d.Versions, toNode: null, ComparedChildren(item, toItem: null)),
                    MatchingNode m => MergedDifference(Enumerable.Repeat(m.Node, _versionCount - 1), toNode: null, ComparedChildren(item, toItem: null)),
                    _ => throw new InvalidOperationException()
                };
            }

            public Maybe<IComparisonNode> Matching(IComparisonNode fromItem, IComparisonNode toItem)
            {
                // Children are compared before the node itself, so the merged node's versions are
                // rebuilt from the already merged children.
                var comparedChildren = ComparedChildren(fromItem, toItem);
                return (fromItem, toItem) switch
                {
                    (DifferenceNode from, DifferenceNode to) => MergedDifference(from.Versions, to.Versions.Last(), comparedChildren),
                    (DifferenceNode from, MatchingNode to) => MergedDifference(from.Versions, to.Node, comparedChildren),
                    (MatchingNode from, DifferenceNode to) => MergeFromMatchingToDifference(from, to, comparedChildren),
                    (MatchingNode from, MatchingNode to) => MergeFromMatchingToMatching(from, to, comparedChildren),
                    _ => throw new ArgumentOutOfRangeException()
                };
            }

            private Maybe<IComparisonNode> MergeFromMatchingToDifference(MatchingNode fromMatching, DifferenceNode toDifference, IReadOnlyCollection<IComparisonNode> comparedChildren)
            {
                // The 'from' version is not being updated with the 'to' version tree, so copy it across as is
                if(fromMatching.HasDifferences)
                {
                    return MergedDifference(Enumerable.Repeat(fromMatching.Node, _versionCount - 1), toDifference.Versions.Last(), comparedChildren);
                }

                var versionNode = toDifference.Versions.Last();
                // When nothing differs below, a null last version in the newer difference drops
                // the item altogether.
                return versionNode is not null
                    ? new MatchingNode(versionNode, comparedChildren)
                    : Maybe.None<IComparisonNode>();
            }

            private Maybe<IComparisonNode> MergeFromMatchingToMatching(MatchingNode fromMatching, MatchingNode toMatching, IReadOnlyCollection<IComparisonNode> comparedChildren)
            {
                // The node stays a matching node unless something differs, its children are
                // compared as a group and at least one compared child is a difference; only then
                // is the whole node shown as a difference.
                if((fromMatching.HasDifferences || toMatching.HasDifferences) && DiffChildrenAsGroup(toMatching.Node, comparedChildren))
                {
                    // The 'from' version is being updated with the richer 'to' version tree
                    return MergedDifference(Enumerable.Repeat(fromMatching.Node, _versionCount - 1), toMatching.Node, comparedChildren);
                }

                return new MatchingNode(toMatching.Node, comparedChildren);
            }

            private bool DiffChildrenAsGroup(ISummaryNode representativeNode, IEnumerable<IComparisonNode> comparedChildren)
            {
                return _splitter.CompareChildrenAsGroup(representativeNode) && comparedChildren.Any(c => c is DifferenceNode);
            }

            private DifferenceNode MergedDifference(IEnumerable<ISummaryNode> fromVersions, ISummaryNode toNode, IReadOnlyCollection<IComparisonNode> comparedChildren)
            {
                // Each version in slot i rebuilds its node from slot i of the compared children,
                // and the newer node takes the last slot (^1). With versionCount 3, the earlier
                // versions use 0 and 1 and the newer node uses 2.
                var versions = fromVersions.Select((v, i) => v.Safe(n => SummaryVersion(n, comparedChildren, i)))
                    .Append(toNode.Safe(n => SummaryVersion(n, comparedChildren, ^1)));

                return new DifferenceNode(versions, comparedChildren);
            }

            private ISummaryNode SummaryVersion(ISummaryNode node, IReadOnlyCollection<IComparisonNode> comparedChildren, Index index)
            {
                return _splitter.ConflictSummary(node, comparedChildren, sourceIndex: index, targetIndex: index, _versionCount);
            }

            private IReadOnlyCollection<IComparisonNode> ComparedChildren(IComparisonNode? fromItem, IComparisonNode? toItem)
            {
                // The order flag comes from the earlier item, or from the newer one when it exists
                // alone; a missing side contributes no children.
                var isOrdered = _comparer.AreChildrenOrdered(RepresentativeSummaryNode((fromItem ?? toItem)!));
                return ListComparison.CompareTo((fromItem?.Children).EmptyIfNull(), (toItem?.Children).EmptyIfNull(), comparer: this, differenceFactory: this, isOrdered)
                    .ToList();
            }
        }
    }
}
