/*
 * Finds nodes in a tuple tree whose member is, by the cube definition, an ascendant of a member at
 * a higher level number at the same depth, and rebuilds each one in place. Depth lists are built
 * from the tree, each is grouped by level number, and each candidate is checked against the later
 * groups. Each node found then gathers runs of its descendant siblings beneath itself or beneath
 * new copies of itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.CellSets;
using Pelvazo.Collections.Trees;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;

namespace Pelvazo.XpressionGrid
{
	/// <summary>
	/// These patterns are wonky ones that require reversing the parent-child relationship so a column a.b.c would have columns of 
	/// sum(a), b and c instead of a, b, c, because someone decided they wanted their level hierarchies nested all screwy in the 
	/// cube database. This patches over the problem kinda okay. Not perfect at all, but better than nothing.
	/// </summary>
	internal static class BrokenHierarchyAscendancyStrategy
	{
		public static void StratifyIntergenerationalLevels(NTree<PartialTupleTreeNodeInfo> tree, ICubeDefinition cubeDef, IEnumerable<IPelvazoLevel> knownLevels)
		{
			// The enumeration is lazy, so each node is restructured before the next is sought. The
			// depth lists are built once at the start, so these moves don't change which nodes are
			// compared.
			foreach (var ascendantNode in GetAscendantNodes(tree, cubeDef))
			{
                SetupAscendantNodesWithBrokenHierarchy(ascendantNode, cubeDef);
			}
		}

		private static IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> GetAscendantNodes(NTree<PartialTupleTreeNodeInfo> tree, ICubeDefinition cubeDef)
		{
			var nodesByHierarchy = GetNodesByHierarchy(tree);

			foreach (var nodes in nodesByHierarchy)
			{
                var hierarchyNodesByLevel = GetNodesByLevel(nodes);

				// i indexes the sorted level groups, not the level number: with levels 1 and 3
				// present, i = 0 holds the level-1 nodes, which are checked against every level-3
				// node at that depth.
				for (int i = 0; i < hierarchyNodesByLevel.Count; i++)
				{
					// Nodes marked IsNonMeasureUnderSummary are skipped as candidates but still
					// count as possible descendants in the later groups.
					foreach (var node in hierarchyNodesByLevel[i].Where(n => !n.IsNonMeasureUnderSummary()))
					{
						var nodesFromLowerLevels = GetNodesFromLowerLevels(hierarchyNodesByLevel, i);
						if (NodeIsAscendantOfAny(node, nodesFromLowerLevels, cubeDef))
						{
							yield return node;
						}
					}
				}
			}
		}

		private static IEnumerable<List<NTreeNode<PartialTupleTreeNodeInfo>>> GetNodesByHierarchy(NTree<PartialTupleTreeNodeInfo> tree)
		{
            List<List<NTreeNode<PartialTupleTreeNodeInfo>>> nodesByHierarchy = new List<List<NTreeNode<PartialTupleTreeNodeInfo>>>();

            // Index 0 holds the root's children, index 1 their children, and so on; the root
            // itself is never listed.
            PopulateNodesByHierarchy(nodesByHierarchy, tree.Root, 0);

		    return nodesByHierarchy;
		}

        private static List<IGrouping<int, NTreeNode<PartialTupleTreeNodeInfo>>> GetNodesByLevel(IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> hierarchyNodes)
        {
            return hierarchyNodes
                .GroupBy(n => n.NodeValue.Member.LNum)
                .OrderBy(n => n.Key)
                .ToList();
        }

		private static IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> GetNodesFromLowerLevels(
            IEnumerable<IGrouping<int, NTreeNode<PartialTupleTreeNodeInfo>>> hierarchyNodesByLevel, 
            int level)
		{
		    return hierarchyNodesByLevel.Skip(level + 1).SelectMany(l => l);
		}

		private static bool NodeIsAscendantOfAny(
            NTreeNode<PartialTupleTreeNodeInfo> potentialAscendant, 
            IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> potentialDescendants, 
            ICubeDefinition cubeDef)
		{
            return potentialDescendants.Any(node => cubeDef.IsAscendant(potentialAscendant.NodeValue.Member, node.NodeValue.Member));
		}

        private static void PopulateNodesByHierarchy(IList<List<NTreeNode<PartialTupleTreeNodeInfo>>> nodesByHierarchy, NTreeNode<PartialTupleTreeNodeInfo> parent, int hierarchyIndex)
        {
            // Depth-first recursion creates each depth's list before any deeper one, so Count
            // equals hierarchyIndex exactly when a depth is first reached.
            if (nodesByHierarchy.Count == hierarchyIndex)
                nodesByHierarchy.Add(new List<NTreeNode<PartialTupleTreeNodeInfo>>());

            nodesByHierarchy[hierarchyIndex].AddRange(parent.Children);

            foreach (var child in parent.Children)
                PopulateNodesByHierarchy(nodesByHierarchy, child, hierarchyIndex + 1);
        }

        /// <summary>
        /// Requires a node that has a parent and is not yet ascendant. Each run of consecutive
        /// siblings made of the node and siblings it is an ascendant of is gathered under one
        /// grouping node. That is the original node for its own run, or a new node built from the
        /// same NodeValue for any other run.
        /// </summary>
        public static void SetupAscendantNodesWithBrokenHierarchy(NTreeNode<PartialTupleTreeNodeInfo> node, ICubeDefinition cubeDef)
        {
            if (node.NodeValue.IsAscendant)
            {
                throw new InvalidOperationException("Trying to make an already ascendant node ascendant!");
            }

            // copy and clear, or else we'll have problems soon.
            var nodeSiblings = node.Parent.Children.ToList();
            var descendants = node.Children.ToList();
            // Afterwards the node's only children are m2ber and the siblings the loop moves in.
            node.Children.Clear();

            var descendantGroups = GetDescendantGroups(node, nodeSiblings, cubeDef);

            // m2ber takes the node's original children, keeping the old subtree one level down.
            var m2ber = new NTreeNode<PartialTupleTreeNodeInfo>(node.NodeValue);
            m2ber.AddChildren(descendants);

            NTreeNode<PartialTupleTreeNodeInfo> betterGroupingNode = null;

            foreach (var descendantGroup in descendantGroups)
            {
                if (descendantGroup.Contains(node))
                {
                    betterGroupingNode = node;
                }
                else
                {
                    betterGroupingNode = new NTreeNode<PartialTupleTreeNodeInfo>(node.NodeValue);
                    betterGroupingNode.Parent = null;
                }

                // The smallest SiblingIndex seen in the run is where a new grouping node is
                // inserted.
                var firstSibling = int.MaxValue;

                foreach (var sibling in descendantGroup)
                {
                    
                    if (sibling.SiblingIndex < firstSibling)
                    {
                        firstSibling = sibling.SiblingIndex;
                    }

                    if (sibling == node)
                    {
                        if (betterGroupingNode != node)
                        {
                            throw new InvalidOperationException("The aggregate node should be being added to the original ascendant");
                        }

                        betterGroupingNode.AddChild(m2ber);
                    }
                    else
                    {
                        node.Parent.RemoveChild(sibling);
                        betterGroupingNode.AddChild(sibling);
                    }
                }

                if (betterGroupingNode.Parent == null)
                    node.Parent.InsertChild(firstSibling, betterGroupingNode);
                // The check below then requires the grouping node's value to report IsAscendant
                // and throws otherwise.
                betterGroupingNode.NodeValue.IsVirtual = true;

                if (!betterGroupingNode.NodeValue.IsAscendant)
                {
                    throw new InvalidOperationException("Node ascendancy failed!");
                }
            }
        }

		private static List<List<NTreeNode<PartialTupleTreeNodeInfo>>> GetDescendantGroups(
            NTreeNode<PartialTupleTreeNodeInfo> node, 
            List<NTreeNode<PartialTupleTreeNodeInfo>> siblings, 
            ICubeDefinition cubeDef)
        {
            var siblingGroups = new List<List<NTreeNode<PartialTupleTreeNodeInfo>>>();
            // Example: children A0, B1, C2, D3, with node A an ascendant of B and D, give [A, B]
            // and [D]. A starts a run since 0 is not 0 + 1, B extends it, C is skipped, and D
            // starts another run.
            int lastSibIndex = 0;
            var currentGroup = new List<NTreeNode<PartialTupleTreeNodeInfo>>();

            foreach (var sibling in siblings)
            {
                if (!cubeDef.IsAscendant(node.NodeValue.Member.UniqueName, sibling.NodeValue.Member.UniqueName) && sibling != node)
                {
                    continue;
                }

                if (sibling.SiblingIndex == lastSibIndex + 1)
                {
                    currentGroup.Add(sibling);
                    // A run is registered when it is first extended, which also covers the empty
                    // starting list taking a sibling at index 1; the Contains check stops repeats.
                    if (!siblingGroups.Contains(currentGroup))
                        siblingGroups.Add(currentGroup);
                    lastSibIndex = sibling.SiblingIndex;
                }
                else
                {
                    currentGroup = new List<NTreeNode<PartialTupleTreeNodeInfo>> { sibling };
                    siblingGroups.Add(currentGroup);
                    lastSibIndex = sibling.SiblingIndex;
                }
            }

            return siblingGroups;
        }
	}
}
