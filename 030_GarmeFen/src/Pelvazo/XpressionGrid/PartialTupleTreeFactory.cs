/*
 * Builds a tree from tuples in which each tuple becomes a path down from the root, one node per
 * member. A sibling-grouping strategy decides at each step whether a member joins an existing node
 * or becomes a new child. An ascendancy strategy then reshapes the finished tree in place. When
 * requested, shallow branches are padded with spacer nodes down to the depth of their hierarchy.
 * The public properties are read during BuildPartialTupleTree, so they must be set before it is
 * called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections.Trees;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;

namespace Pelvazo.XpressionGrid
{
    public class PartialTupleTreeFactory
    {
        public bool ShouldHierarchize { get; set; }
        public bool ShouldGrowSpacerVines { get; set; }
        public ICubeDefinition CubeDef { get; set; }
        public AggregatePosition AggregatePosition { get; set; }

        private Func<PelvazoTuple, bool> _ignoreTuple;
        public Func<PelvazoTuple, bool> IgnoreTuple
        {
            get
            {
                // With no filter set, the getter returns a lambda that keeps every tuple.
                return _ignoreTuple ?? (t => false);
            }
            set
            {
                _ignoreTuple = value;
            }
        }

        private delegate void AscendancyStrategy(NTree<PartialTupleTreeNodeInfo> tree, ICubeDefinition cubeDef,
            IEnumerable<IPelvazoLevel> knownLevels);

        public NTree<PartialTupleTreeNodeInfo> BuildPartialTupleTree(IEnumerable<PelvazoTuple> tuples)
        {
            // Passes an empty list, so the ascendancy strategy gets no known levels.
            return BuildPartialTupleTree(tuples, new List<IPelvazoLevel>());
        }

        public NTree<PartialTupleTreeNodeInfo> BuildPartialTupleTree(IEnumerable<PelvazoTuple> tuples,
            IEnumerable<IPelvazoLevel> knownLevels)
        {
            SiblingGroupingStrategy groupWithSibling;
            AscendancyStrategy strategy;
            if (ShouldHierarchize)
            {
                groupWithSibling = new GroupWithAnyStrategy();
                // Any AggregatePosition other than First or Last falls back to plain
                // HierarchizeTree.
                switch (AggregatePosition)
                {
                    case AggregatePosition.First:
                        strategy = HierarchizingAscendancyStrategy.HierarchizeTreeAggregateFirst;
                        break;
                    case AggregatePosition.Last:
                        strategy = HierarchizingAscendancyStrategy.HierarchizeTreeAggregateLast;
                        break;
                    default:
                        strategy = HierarchizingAscendancyStrategy.HierarchizeTree;
                        break;
                }
            }
            else
            {
                groupWithSibling = new GroupWithLastStrategy();
                strategy = BrokenHierarchyAscendancyStrategy.StratifyIntergenerationalLevels;
            }
            // The order matters: the tree must be fully built before the strategy reshapes it.
            // Spacer growth then reads the IsVirtual and IsAscendant flags of the nodes as they
            // stand after the strategy.
            var tree = StratifyInterdimensionalLevels(tuples, groupWithSibling);
            strategy(tree, CubeDef, knownLevels);
            if (ShouldGrowSpacerVines)
            {
                GrowSpacerVines(tree);
            }
            return tree;
        }

        private NTree<PartialTupleTreeNodeInfo> StratifyInterdimensionalLevels(IEnumerable<PelvazoTuple> tuples,
            SiblingGroupingStrategy groupWithSibling)
        {
            var tree = new NTree<PartialTupleTreeNodeInfo>();
            // The filter is lazy, so IgnoreTuple is called once per tuple during the loop below.
            var filteredTuples = from t in tuples where !IgnoreTuple(t) select t;
            foreach (var tuple in filteredTuples)
            {
                var parent = tree.Root;
                foreach (var member in tuple.Members)
                {
                    // The returned node becomes the parent of the next member. If the strategy
                    // reuses an existing node for A, tuples (A,X) and (A,Y) share that A node and
                    // give it the children X and Y. The explicit cast throws if a member is not a
                    // PelvazoMember.
                    parent = groupWithSibling.GroupWithSibling(parent, (PelvazoMember)member);
                }
            }
            return tree;
        }

        public static void GrowSpacerVines(NTree<PartialTupleTreeNodeInfo> tree)
        {
            if (tree == null) throw new ArgumentNullException("tree");
            // Real member nodes and ascendant nodes are grouped separately by hierarchy name. A
            // null hierarchy name forms its own group.
            var nodesByHierarchy = GroupNodesByHierarchy(tree.Root, x => !x.IsVirtual);
            var ascendantsByHierarchy = GroupNodesByHierarchy(tree.Root, x => x.IsAscendant);
            foreach (var hierarchyNodes in nodesByHierarchy)
            {
                var allNodes = hierarchyNodes.SelectMany(x => x).ToList();
                // The lookup indexer yields an empty sequence for a missing key, so a hierarchy
                // without ascendants gives an empty list rather than an error.
                var ascendantNodes = ascendantsByHierarchy[hierarchyNodes.Key].SelectMany(x => x).ToList();
                // For the null-hierarchy group the target is the tree's overall depth. Otherwise
                // it is the deepest level reached by any member node of that hierarchy.
                var maxDepth = hierarchyNodes.Key == null
                    ? tree.GetMaxDepth(tree.Root)
                    : allNodes.Max(x => x.Level);
                foreach (var node in allNodes)
                {
                    GrowSpacerVineToMaxDepth(node, hierarchyNodes.Key, maxDepth, ascendantNodes);
                }
            }
        }

        private static ILookup<string, IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>>> GroupNodesByHierarchy(
            NTreeNode<PartialTupleTreeNodeInfo> node, Func<PartialTupleTreeNodeInfo, bool> predicate)
        {
            return ScanNodesWithMembers(node, predicate).GroupBy(n => n.NodeValue.Member.Hierarchy)
                .ToLookup(g => g.Key, g => g.AsEnumerable());
        }

        private static IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> ScanNodesWithMembers(
            NTreeNode<PartialTupleTreeNodeInfo> node, Func<PartialTupleTreeNodeInfo, bool> predicate)
        {
            // Walks level order from the given node and drops nodes without a value or member, so
            // spacers are never collected.
            return NTree<PartialTupleTreeNodeInfo>.ScanLevelOrder(node)
                .Where(x => x.NodeValue != null && x.NodeValue.HasMember && predicate(x.NodeValue));
        }

        private static void GrowSpacerVineToMaxDepth(NTreeNode<PartialTupleTreeNodeInfo> node,
            string hierarchyName, int maxDepth, IReadOnlyList<NTreeNode<PartialTupleTreeNodeInfo>> ascendantNodes)
        {
            // CanGrowHere recomputes the depth below the node on every pass, so the loop ends only
            // once the splices have raised it to maxDepth or the blank-or-ascendant condition
            // fails.
            for (var level = node.Level; CanGrowHere(node, hierarchyName, level, maxDepth, ascendantNodes); level++)
            {
                if (node.NodeValue.IsSpacer)
                {
                    // Spacers may only go under member nodes; the nodes passed in are non-virtual,
                    // so this guards that rule.
                    throw new InvalidOperationException("Trying to insert a spacer node below a spacer node!");
                }
                var spacerNode = new NTreeNode<PartialTupleTreeNodeInfo>(
                    PartialTupleTreeNodeInfo.CreateSpacerNodeInfo(node.NodeValue));
                node.Splice(spacerNode);
            }
        }

        private static bool CanGrowHere(NTreeNode<PartialTupleTreeNodeInfo> node, string hierarchyName,
            int level, int maxDepth, IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> ascendantNodesByHierarchy)
        {
            // For the null hierarchy this is the subtree depth under the node; otherwise it is the
            // deepest level of same-hierarchy member nodes found from the node.
            var maxLevel = hierarchyName == null
                ? node.OwnerTree.GetMaxDepth(node)
                : ScanNodesWithMembers(node, x => x.Member.Hierarchy == hierarchyName).Max(x => x.Level);
            // Growth continues while below the target and the node is blank or some ascendant of
            // this hierarchy sits at the current level. For example, with maxDepth 3, a reached
            // level of 2 and a blank node, one more spacer is added.
            return maxLevel < maxDepth && (node.NodeValue.IsBlank || ascendantNodesByHierarchy.Any(n => n.Level == level));
        }
    }
}
