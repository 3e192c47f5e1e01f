/*
 * Compares two lists of summary nodes into a tree of comparison nodes. Both public methods call
 * ListComparison.CompareTo with the node comparer and a factory that differ only in
 * DifferenceType, Diff or Conflict. The factory is called back for added, removed and matching
 * items. It recurses into children through the same ListComparison, passing itself as the factory,
 * so the whole tree is compared with one mode. The top level is always compared as ordered. The
 * splitter decides whether a node's children are judged as a group and builds the grouped
 * summaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using Pelvazo.Web.Core.Models.Summaries.DifferenceNodes;

namespace Pelvazo.Web.Core.Models.Summaries
{
    [SingleInstance(As = new[] { typeof(ISummaryTreeComparer) })]
    public class SummaryTreeComparer : ISummaryTreeComparer
    {
        private readonly ISummaryNodeComparer comparer;
        private readonly SummaryTreeSplitter splitter;

        public SummaryTreeComparer(ISummaryNodeComparer comparer, SummaryTreeSplitter splitter)
        {
            this.comparer = comparer;
            this.splitter = splitter;
        }

        public IReadOnlyCollection<IComparisonNode> BuildDifferenceTree(IEnumerable<ISummaryNode> fromItems, IEnumerable<ISummaryNode> toItems)
        {
            var difference = ListComparison.CompareTo(fromItems, toItems, comparer, new SummaryTreeDifferenceFactory(comparer, splitter, DifferenceType.Diff), true);
            return difference.ToList();
        }

        /// <summary>
        /// Builds the conflict tree.
        /// </summary>
        /// <param name="fromItems">From items.</param>
        /// <param name="toItems">To items.</param>
        /// <returns>IReadOnlyCollection&lt;IComparisonNode&gt;.</returns>
        public IReadOnlyCollection<IComparisonNode> BuildConflictTree(IEnumerable<ISummaryNode> fromItems, IEnumerable<ISummaryNode> toItems)
        {
            var conflictSet = ListComparison.CompareTo(fromItems, toItems, comparer, new SummaryTreeDifferenceFactory(comparer, splitter, DifferenceType.Conflict), true);
            return conflictSet.ToList();
        }

        private class SummaryTreeDifferenceFactory : IDifferenceFactory<ISummaryNode>
        {
            private readonly ISummaryNodeComparer comparer;
            private readonly SummaryTreeSplitter splitter;
            /// <summary>
            /// Used only when asking the splitter for grouped summaries, so Diff and Conflict trees
            /// differ only in those nodes.
            /// </summary>
            private readonly DifferenceType differenceType;

            public SummaryTreeDifferenceFactory(ISummaryNodeComparer comparer, SummaryTreeSplitter splitter, DifferenceType differenceType)
            {
                this.comparer = comparer;
                this.splitter = splitter;
                this.differenceType = differenceType;
            }

            public Maybe<IComparisonNode> Added(ISummaryNode item)
            {
                // The children are compared against an EmptyNode so the new item's subtree is
                // still walked; the pair puts null in the from slot.
                IEnumerable<IComparisonNode> children = ComparedChildren(new EmptyNode(), item);
                return new DifferenceNode(new ISummaryNode[] { null, item }, children);
            }

            public IComparisonNode Removed(ISummaryNode item)
            {
                IEnumerable<IComparisonNode> children = ComparedChildren(item, new EmptyNode());
                // Mirrors Added: the children are compared with an EmptyNode as the to side, and
                // null fills the to slot.
                return new DifferenceNode(new ISummaryNode[] { item, null }, children);
            }

            public Maybe<IComparisonNode> Matching(ISummaryNode fromItem, ISummaryNode toItem)
            {
                // Materialized once because the list is scanned with Any and passed to the
                // splitter up to twice.
                var children = ComparedChildren(fromItem, toItem).ToList();
                // Grouping is decided from the from item alone.
                var shouldCompareAsGroup = splitter.CompareChildrenAsGroup(fromItem);

                // If the nodes do not compare the same
                if (!comparer.AreSame(fromItem, toItem))
                {
                    // If we find differences and we should group them, return the difference
                    //  between the items
                    if (shouldCompareAsGroup && children.Any(c => c.HasDifferences))
                    {
                        // Index 0 builds the from-side summary and index 1 the to-side summary,
                        // each from its own node and the shared child comparisons.
                        var splitSummary0 = splitter.DifferenceSummary(fromItem, children, 0, differenceType);
                        var splitSummary1 = splitter.DifferenceSummary(toItem, children, 1, differenceType);
                        return new DifferenceNode(new[] { splitSummary0, splitSummary1 }, children);
                    }

                    // Otherwise if we aren't grouping differences - return nodes as difference
                    return new DifferenceNode(new[] { fromItem, toItem }, children);
                }

                // If nodes are the same and no grouped child differences exist - return node and children without any differences
                if (!shouldCompareAsGroup || !children.Any(c => c.HasDifferences))
                    return new MatchingNode(fromItem, children);

                // Nodes are the same but structure has changed - return the grouped difference
                var groupedSummary0 = splitter.DifferenceSummary(fromItem, children, 0, differenceType);
                // Both sides use fromItem because the comparer judged the two items the same; only
                // the side index differs.
                var groupedSummary1 = splitter.DifferenceSummary(fromItem, children, 1, differenceType);
                return new DifferenceNode(new[] { groupedSummary0, groupedSummary1 }, children);
            }

            private IEnumerable<IComparisonNode> ComparedChildren(ISummaryNode fromItem, ISummaryNode toItem)
            {
                // Passing this makes the children use the same factory and DifferenceType. Child
                // order counts only where AreChildrenOrdered says so for the from item. ToList
                // runs the recursion at once.
                return ListComparison.CompareTo(fromItem.Children, toItem.Children, comparer, this, comparer.AreChildrenOrdered(fromItem)).ToList();
            }
        }
    }
}
