using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.XpressionGrid;

namespace GarmeFen.Presentation.Charts
{
    /// <summary>
    /// Splits a cell set tree into one chart node per repeated member of the first root hierarchy,
    /// plus one tree whose lower levels are merged across those members.
    /// </summary>
    public class RepeatNodeFormatter : IRepeatNodeFormatter
    {
        public RepeatNodeFormatterResult Create(ICellSetTree tree)
        {
            // With no root nodes there is no repeating hierarchy to read, so the tree passes
            // through unchanged with a single empty chart node.
            if (!tree.RootNodes.Any())
            {
                return PassThroughResult(tree);
            }

            return RepeatNodeResult(tree);
        }

        private static RepeatNodeFormatterResult RepeatNodeResult(ICellSetTree tree)
        {
            return new RepeatNodeFormatterResult(
                BuildRepeatNodes(tree),
                BuildMergedTree(tree)
                );
        }

        private static IEnumerable<ChartNode> BuildRepeatNodes(ICellSetTree tree)
        {
            // The hierarchy of the first root node is taken as the repeating one; every root is
            // assumed to share it.
            var repeatingHierarchy = tree.RootNodes.First().Hierarchy;

            return from node in
                       tree
                       .Where(n => n.Hierarchy == repeatingHierarchy)
                       .PreOrderTree()
                       .Where(n =>
                           IsNonAggregateLeaf(n) ||
                           IsAscendant(n))
                       .Values()
                   select CreateNode(node);
        }

        private static bool IsNonAggregateLeaf(TreeNode<ICellSetNode> node)
        {
            // A node whose children all have a null hierarchy counts as a leaf of the repeating
            // hierarchy, so aggregates below it do not hide it.
            return (node.IsLeaf() ||
                node.Children.All(n => n.Value.Hierarchy == null)) &&
                !node.Value.IsAggregate;
        }

        private static bool IsAscendant(TreeNode<ICellSetNode> node)
        {
            // A child whose member hash is the bitwise complement of the parent's marks the parent
            // as an ascendant that still gets its own chart.
            return node.Children.Any(child => child.Value.MemberHash == ~node.Value.MemberHash);
        }
        private static ChartNode CreateNode(ICellSetNode node)
        {
            return new ChartNode(node.Hierarchy, node.MemberHash.ToString()) 
            { 
                Caption = node.Caption 
            };
        }

        private static CellSetTree BuildMergedTree(ICellSetTree tree)
        {
            IEnumerable<ICellSetNode> mergedChildren = MergedChildren(LastRepeatHierarchyLevel(tree));

            return new CellSetTree(
                !mergedChildren.None()
                    ? mergedChildren
                    : new EmptyCellSetNode().ToEnumerable()
                );
        }

        /// <summary>
        /// Examines the source tree to determine the tree level that is directly under the repeat hierarchy level
        /// and ascendant values.
        /// For example, given a CID File that has the following hierarchies on the rows:
        /// - State -> County -> City,
        /// and STATE has the repeat node formatting set to "Repeat the hierarchy level", 
        /// this method will return a list of cell set nodes, representing the set of City values for each State.
        ///
        /// In other example; given a CID File that has the following hierarchies on the rows:
        /// - State -> Year -> County -> City
        /// and STATE has the repeat node formatting set to "Repeat the hierarchy level", 
        /// this method will return a list of cell set nodes, representing the set of County values for each State/Year pair.
        /// </summary>
        /// <param name="tree">The source tree to examine.</param>
        /// <returns> A list of cell set nodes, representing the last hierarchy level for each child tree under the repeat hierarchy level nodes.</returns>
        private static IEnumerable<ICellSetNode> LastRepeatHierarchyLevel(ICellSetTree tree)
        {
            var repeatingHierarchy = tree.RootNodes.First().Hierarchy;

            // Levels are taken while they belong to the repeating hierarchy or have none; the
            // deepest such level is the one whose children get merged.
            return tree.Levels().TakeWhile(l =>
            {
                // Only the first node of each level is checked, so a level is assumed to hold a
                // single hierarchy.
                var hierarchy = l.First().Hierarchy;
                return hierarchy == null || hierarchy == repeatingHierarchy;
            }).Last();
        }

        private static IEnumerable<MergedNode> MergedChildren(IEnumerable<ICellSetNode> nodes)
        {
            return
                nodes
                .Select(n => n.Children)
                .MergeBy(n => n.MemberHash, CreateMergedNode);
        }

        private static MergedNode CreateMergedNode(IEnumerable<ICellSetNode> nodes)
        {
            // The first node of each group supplies the merged node's own data; the others
            // contribute only their children.
            return new MergedNode(nodes.First(), MergedChildren(nodes));
        }

        private static RepeatNodeFormatterResult PassThroughResult(ICellSetTree majorTree)
        {
            return new RepeatNodeFormatterResult(ChartNode.Empty.ToEnumerable(), majorTree);
        }
    }
}
