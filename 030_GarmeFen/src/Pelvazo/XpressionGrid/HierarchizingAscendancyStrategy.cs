/*
 * Regroups each tuple tree node's children so that members of deeper levels sit beneath an
 * ascendant member of a higher level, handling child subtrees before the node itself. For each
 * node, the children are stamped with their original positions and grouped by level number. Each
 * group is then moved under the nearest matching ascendant in a higher group, and when no such
 * ascendant exists a virtual one is built from the cube definition. A real member that gains
 * children is split into a virtual container plus an aggregate copy that holds its old children,
 * and that copy is placed according to AggregatePosition.
 */
using Pelvazo.CubeModel;
using Pelvazo.Logging;
using Pelvazo.Query.CubeModel;

namespace Pelvazo.XpressionGrid
{
    using System.Linq;
    using Collections;
    using Collections.Trees;
    using System.Collections.Generic;
    using GarmeFen.Resources.CellSets;

    internal static class HierarchizingAscendancyStrategy
    {
        /// <summary>
        /// The three entry points differ only in where the aggregate copy ends up among a promoted
        /// member's children.
        /// </summary>
        public static void HierarchizeTree(NTree<PartialTupleTreeNodeInfo> tree, ICubeDefinition cubeDef, IEnumerable<IPelvazoLevel> levels)
        {
            HierarchizeChildren(tree.Root, cubeDef, AggregatePosition.Default, levels);
        }
        public static void HierarchizeTreeAggregateFirst(NTree<PartialTupleTreeNodeInfo> tree, ICubeDefinition cubeDef, IEnumerable<IPelvazoLevel> levels)
        {
            HierarchizeChildren(tree.Root, cubeDef, AggregatePosition.First, levels);
        }
        public static void HierarchizeTreeAggregateLast(NTree<PartialTupleTreeNodeInfo> tree, ICubeDefinition cubeDef, IEnumerable<IPelvazoLevel> levels)
        {
            HierarchizeChildren(tree.Root, cubeDef, AggregatePosition.Last, levels);
        }

        private static void HierarchizeChildren(NTreeNode<PartialTupleTreeNodeInfo> node,
                                                ICubeDefinition cubeDef,
                                                AggregatePosition aggregatePosition,
                                                IEnumerable<IPelvazoLevel> knownLevels)
        {
            // TakeWhile stops at the first leaf child, so only the leading run of children that
            // have subtrees is regrouped first.
            node.Children
                .TakeWhile(n => n.HasChildren)
                .ForEach(child => HierarchizeChildren(child, cubeDef, aggregatePosition, knownLevels));

            // Every later ordering decision compares these indexes, not live positions, because
            // children move during the loop.
            node.Children.ForEach((child, i) => child.NodeValue.OriginalSiblingIndex = i);

            List<LevelGrouping> levelGroupings = BuildLevelGroupings(node, knownLevels);

            List<NTreeNode<PartialTupleTreeNodeInfo>> ascendantNodes = new List<NTreeNode<PartialTupleTreeNodeInfo>>();

            // Groupings run from the largest level number down, and the last one has nothing above
            // it. Ascendants built here are added to an upper grouping, so they get attached
            // further up when the loop reaches it.
            for (int x = 0; x < levelGroupings.Count - 1; x++)
            {
                foreach (var child in levelGroupings[x])
                {
                    // A child with no known-level grouping above it, and no higher grouping
                    // holding a node for which IsPelvazoMember is false, stays where it is.
                    LevelGrouping upperLevel = levelGroupings.Skip(x + 1)
                                                             .FirstOrDefault(l => l.KnownLevel || l.Any(n => !n.IsPelvazoMember()));
                    if (upperLevel == null)
                    {
                        continue;
                    }

                    var ascendant = FindAscendant(cubeDef, child, upperLevel);

                    if (ascendant == null)
                    {
                        // The code climbs from the child's parent member until the level number is
                        // no greater than the target. Example: a level 4 child targeting level 2
                        // starts at its level 3 parent and climbs once.
                        var ascendantMember = cubeDef.GetMember(child.NodeValue.Member.ParentUniqueName);
                        while (ascendantMember.LNum > upperLevel.Key)
                        {
                            ascendantMember = ascendantMember.GetParent(cubeDef);
                        }

                        ascendant = new NTreeNode<PartialTupleTreeNodeInfo>(new PartialTupleTreeNodeInfo(ascendantMember));
                        ascendant.NodeValue.OriginalSiblingIndex = child.NodeValue.OriginalSiblingIndex;

                        MakeNodeAscendant(ascendant, false);

                        node.InsertChild(child.SiblingIndex, ascendant);

                        // Keeping the upper grouping sorted by original index lets later lookups
                        // find this node in order. A result of -1 means the node is appended.
                        int upperLevelInsertPos = upperLevel.IndexOf(n => n.NodeValue.OriginalSiblingIndex > child.NodeValue.OriginalSiblingIndex);
                        upperLevel.Insert(upperLevelInsertPos >= 0
                                            ? upperLevelInsertPos
                                            : upperLevel.Count,
                                          ascendant);
                    }
                    else if (!ascendant.NodeValue.IsAscendant)
                    {
                        // Recorded so that its aggregate copy can be repositioned after all moves
                        // are done.
                        MakeNodeAscendant(ascendant, true);
                        ascendantNodes.Add(ascendant);
                    }

                    // insert after sibling index
                    int newChildPos = ascendant.Children.IndexOf(c => c.NodeValue.OriginalSiblingIndex > child.NodeValue.OriginalSiblingIndex);
                    // The move changes the child's Parent, which the RemoveAll below relies on.
                    ascendant.InsertChild(newChildPos >= 0 ? newChildPos : ascendant.Children.Count, child);
                }
            }

            // Ascendants inserted directly into the node still have it as Parent, so they are
            // kept.
            node.Children.RemoveAll(n => n.Parent != node);

            RepositionAggregates(ascendantNodes, aggregatePosition);
        }

        private static NTreeNode<PartialTupleTreeNodeInfo> FindAscendant(ICubeDefinition cubeDef, NTreeNode<PartialTupleTreeNodeInfo> child, LevelGrouping upperLevel)
        {
            // The closest matching member before the child in original order is preferred;
            // otherwise the first one after it is used.
            return LastPrecedingAscendant(cubeDef, child, upperLevel) ?? FirstSubsequentAscendant(cubeDef, child, upperLevel);
        }

        private static NTreeNode<PartialTupleTreeNodeInfo> LastPrecedingAscendant(ICubeDefinition cubeDef, NTreeNode<PartialTupleTreeNodeInfo> child, LevelGrouping upperLevel)
        {
            return upperLevel.LastOrDefault(n => n.NodeValue.OriginalSiblingIndex < child.NodeValue.OriginalSiblingIndex &&
                                                 cubeDef.IsAscendant(n.NodeValue.Member, child.NodeValue.Member));
        }
        private static NTreeNode<PartialTupleTreeNodeInfo> FirstSubsequentAscendant(ICubeDefinition cubeDef, NTreeNode<PartialTupleTreeNodeInfo> child, LevelGrouping upperLevel)
        {
            return upperLevel.FirstOrDefault(n => n.NodeValue.OriginalSiblingIndex > child.NodeValue.OriginalSiblingIndex &&
                                                  cubeDef.IsAscendant(n.NodeValue.Member, child.NodeValue.Member));
        }

        private static List<LevelGrouping> BuildLevelGroupings(NTreeNode<PartialTupleTreeNodeInfo> node, IEnumerable<IPelvazoLevel> knownLevels)
        {
            // A leaf yields no groupings, so the caller's loop runs zero times.
            if (!node.HasChildren)
            {
                return new List<LevelGrouping>();
            }

            string hierarchy = node.Children.First().NodeValue.Member.Hierarchy;
            var levelGroupings =
                from n in node.Children
                group n by n.NodeValue.Member.LNum into g
                select new LevelGrouping(g);

            // Except compares by Key alone, so a known level adds an empty grouping only when its
            // number is absent among the children.
            return levelGroupings
                .Concat(
                    knownLevels.Where(l => l.HierarchyUniqueName == hierarchy)
                               .Select(l => new LevelGrouping(l.LevelNumber, Enumerable.Empty<NTreeNode<PartialTupleTreeNodeInfo>>(), true))
                               .Except(levelGroupings, GenericEqualityComparer.PropertyComparer<LevelGrouping, int>(g => g.Key))
                ).OrderByDescending(g => g.Key)
                .ToList();
        }

        private static void RepositionAggregates(List<NTreeNode<PartialTupleTreeNodeInfo>> ascendantNodes, AggregatePosition aggregatePosition)
        {
            // With First, the aggregate stays where MakeNodeAscendant put it.
            if (aggregatePosition == AggregatePosition.First)
            {
                return;
            }

            foreach (var node in ascendantNodes)
            {
                int insertPos;

                switch (aggregatePosition)
                {
                    case AggregatePosition.Last:
                        insertPos = node.Children.Count;
                        break;

                    // This counts the leading children whose original index does not exceed the
                    // member's own, which puts the aggregate where the member originally stood.
                    default:
                        insertPos = 0;
                        foreach (var child in node.Children)
                        {
                            if (child.NodeValue.OriginalSiblingIndex > node.NodeValue.OriginalSiblingIndex)
                            {
                                break;
                            }
                            insertPos++;
                        }

                        break;
                }

                // The insert comes before the removal, so insertPos, counted while the first child
                // is still present, lands correctly. Example with Last: [agg, c, d] becomes [agg,
                // c, d, agg], then [c, d, agg].
                node.Children.Insert(insertPos, node.Children[0]);
                node.Children.RemoveAt(0);
            }
        }

        private static void MakeNodeAscendant(NTreeNode<PartialTupleTreeNodeInfo> ascendant, bool createAggregate)
        {
            if (createAggregate)
            {
                // The aggregate shares the member's NodeValue and takes over all of its current
                // children, so the aggregate's first child position stands for the member's own
                // value.
                NTreeNode<PartialTupleTreeNodeInfo> aggregate = new NTreeNode<PartialTupleTreeNodeInfo>(ascendant.NodeValue);
                aggregate.AddChildren(ascendant.Children);
                ascendant.Children.Clear();
                ascendant.AddChild(aggregate);
            }
            ascendant.NodeValue.IsVirtual = true;
        }

        /// <summary>
        /// KnownLevel is set only for the initially empty groupings made from known levels, and
        /// those groupings can later gain built ascendants.
        /// </summary>
        private class LevelGrouping : GroupCollection<int, NTreeNode<PartialTupleTreeNodeInfo>>
        {
            public bool KnownLevel { get; }

            public LevelGrouping(IGrouping<int, NTreeNode<PartialTupleTreeNodeInfo>> grouping) : base(grouping) { }

            public LevelGrouping(int levelNumber, IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> elements, bool knownLevel) : base(levelNumber, elements)
            {
                KnownLevel = knownLevel;
            }
        }
    }
}
