/*
 * Turns a tuple tree of cube members into SliceTreeNode lists for the client, capping each level's
 * children at sliceLimit and flagging nodes whose member chain is among the toggled chains. The
 * main BuildTree does three things in order: it trims toggled chains so they start at a top-level
 * member, builds visible nodes from the tuple tree, then grafts invisible nodes for toggled
 * selections that are missing from it. Levels are matched by member unique name. NodeId comes from
 * the member chain's hash code, so each node's chain must hold exactly its path from the root.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GarmeFen.Resources.Slicers;
using Pelvazo.Collections.Trees;
using Pelvazo.Query.CubeModel;
using Pelvazo.XpressionGrid;
using static Pelvazo.Collections.CollectionExtensions;

namespace GarmeFen.Portal.Controls.SimpleSlicers
{
    public class ClientSliceTreeBuilder
    {
        /// <summary>
        /// Maximum number of children kept per parent; a larger level keeps the first sliceLimit
        /// and gets a trailing limit-exceeded node.
        /// </summary>
        private readonly int sliceLimit;

        public ClientSliceTreeBuilder(int sliceLimit)
        {
            this.sliceLimit = sliceLimit;
        }

        public IReadOnlyList<SliceTreeNode> BuildTree(
            NTreeNode<PartialTupleTreeNodeInfo> rootNode,
            IEnumerable<MemberChain> toggledMemberChains
        )
        {
            var trimmedMemberChains = TrimMemberChains(rootNode, toggledMemberChains);

            // When the root has no children, the sequence holds only the non-selectable no-slices
            // node, which AddHiddenToggles still treats as an available node.
            var availableNodes = BuildChildNodes(rootNode, new MemberChain(), trimmedMemberChains)
                .DefaultIfEmpty(SliceTreeNode.NoSlicesNode);

            // The selection tree built from the trimmed chains supplies the hierarchy for toggled
            // members absent from the tuple tree.
            var selectionTree = SelectionTreeBuilder.BuildSelectionTree(false, trimmedMemberChains);

            return AddHiddenToggles(availableNodes, selectionTree.RootNodes, new MemberChain(), trimmedMemberChains);
        }

        /// <summary>
        /// Drops leading members of each chain until one is a child of the root; for example, [All,
        /// 2020, Q1] with top-level members {2020, 2021} becomes [2020, Q1]. A chain containing no
        /// top-level member is kept whole.
        /// </summary>
        private static HashSet<MemberChain> TrimMemberChains(
            NTreeNode<PartialTupleTreeNodeInfo> rootNode,
            IEnumerable<MemberChain> toggledMemberChains
        )
        {
            var topLevelMembers = rootNode.Children
                .Select(n => n.NodeValue.Member)
                .ToHashSet();

            return toggledMemberChains
                .Select(chain =>
                {
                    var trimmedList = chain.Members.SkipWhile(m => !topLevelMembers.Contains(m)).ToList();
                    return !trimmedList.Any() ? chain : new MemberChain(trimmedList);
                })
                .ToHashSet();
        }

        /// <summary>
        /// Builds nodes below a given chain prefix with no toggled chains, so every node has
        /// SelectionNotInherited false; the prefix becomes part of each node's chain and so of its
        /// NodeId.
        /// </summary>
        public IEnumerable<SliceTreeNode> BuildTree(
            NTreeNode<PartialTupleTreeNodeInfo> rootNode,
            MemberChain memberChain
        )
        {
            return BuildChildNodes(rootNode, memberChain, new HashSet<MemberChain>());
        }

        private IEnumerable<SliceTreeNode> BuildChildNodes(
            NTreeNode<PartialTupleTreeNodeInfo> node,
            MemberChain memberChain,
            HashSet<MemberChain> toggledMemberChains
        )
        {
            // Each child gets its own clone because BuildNode appends to the chain; sharing one
            // instance would let siblings pick up each other's members. Every child's whole
            // subtree is built before the cut below.
            var childNodes = node.Children
                .Select(c => BuildNode(c, memberChain.Clone(), toggledMemberChains))
                .ToList();

            // For example, with sliceLimit 3 and five children the result is the first three
            // children followed by the limit-exceeded node, four entries in all.
            return childNodes.Count <= sliceLimit
                ? childNodes
                : LimitedChildren(childNodes);
        }

        private IEnumerable<SliceTreeNode> LimitedChildren(IEnumerable<SliceTreeNode> childNodes) =>
            childNodes.Take(sliceLimit).Append(SliceTreeNode.SliceLimitExceededNode);

        private SliceTreeNode BuildNode(
            NTreeNode<PartialTupleTreeNodeInfo> node,
            MemberChain memberChain,
            HashSet<MemberChain> toggledMemberChains
        )
        {
            var member = node.NodeValue.Member;
            // The chain is now this node's full path and is hashed next; BuildChildNodes clones it
            // per child, so it is not changed afterwards.
            memberChain.Members.Add(member);

            var newNode = BuildTreeNode(memberChain, member, toggledMemberChains);
            newNode.IsVisible = true;
            newNode.Children = BuildChildNodes(node, memberChain, toggledMemberChains);
            newNode.Populated = IsPopulated(node, member);

            return newNode;
        }

        /// <summary>
        /// A node counts as populated when its children are already in the tree, when the member
        /// has no children, or when its unique name ends with UNKNOWNMEMBER. A member with
        /// ChildCount 4 and no loaded children gives false.
        /// </summary>
        private static bool IsPopulated(NTreeNode<PartialTupleTreeNodeInfo> node, IPelvazoMember member)
        {
            return
                node.Children.Any() ||
                member.ChildCount == 0 ||
                member.UniqueName.EndsWith("UNKNOWNMEMBER", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Merges one level. Selection nodes whose members are not among the available nodes become
        /// hidden nodes appended at the end. Every node with a matching selection node then
        /// recurses into its children, with the chain extended by that member.
        /// </summary>
        private static IReadOnlyList<SliceTreeNode> AddHiddenToggles(
            IEnumerable<SliceTreeNode> availableNodes,
            IEnumerable<SelectionNode> selectionNodes,
            MemberChain memberChain,
            HashSet<MemberChain> toggledMemberChains
        )
        {
            var availableMembers = availableNodes.Select(n => n.MemberUniqueName).ToHashSet();

            var hiddenNodes = selectionNodes
                .Where(n => !availableMembers.Contains(n.Member.UniqueName))
                .Select(n => BuildHiddenNode(n, memberChain.Clone(), toggledMemberChains));

            var allNodes = availableNodes.Concat(hiddenNodes).ToList();

            // ToDictionary throws ArgumentException if two selection nodes at this level share a
            // unique name.
            var selectionNodesByUniqueName = selectionNodes.ToDictionary(n => n.Member.UniqueName);

            foreach (var availableNode in allNodes)
            {
                // Placeholder nodes have a null MemberUniqueName, so null is replaced to avoid a
                // null key; a name with no match yields null here.
                var selectionNode = selectionNodesByUniqueName.Get(availableNode.MemberUniqueName ?? string.Empty);

                if (selectionNode != null)
                {
                    var combinedMemberChain = memberChain.Clone();
                    combinedMemberChain.Members.Add(selectionNode.Member);

                    // Hidden nodes have null Children, hence the empty fallback; visible nodes
                    // keep their children and only gain hidden ones.
                    availableNode.Children = AddHiddenToggles(
                        availableNode.Children ?? Enumerable.Empty<SliceTreeNode>(),
                        selectionNode.Children,
                        combinedMemberChain,
                        toggledMemberChains);
                }
            }

            return allNodes;
        }

        /// <summary>
        /// Compared with a visible node, IsVisible is false, and Children and Populated stay at
        /// their defaults of null and false.
        /// </summary>
        private static SliceTreeNode BuildHiddenNode(
            SelectionNode selectionNode,
            MemberChain memberChain,
            HashSet<MemberChain> toggledMemberChains
        )
        {
            memberChain.Members.Add(selectionNode.Member);

            var node = BuildTreeNode(memberChain, selectionNode.Member, toggledMemberChains);
            node.IsVisible = false;

            return node;
        }

        /// <summary>
        /// NodeId is the chain's hash code formatted with the invariant culture.
        /// SelectionNotInherited is true only when the set contains this exact chain.
        /// </summary>
        private static SliceTreeNode BuildTreeNode(
            MemberChain memberChain,
            IPelvazoMember member,
            HashSet<MemberChain> toggledMemberChains
        )
        {
            return new SliceTreeNode
            {
                Text = member.Caption,
                MemberUniqueName = member.UniqueName,
                NodeId = memberChain.GetHashCode().ToString(CultureInfo.InvariantCulture),
                SelectionNotInherited = toggledMemberChains.Contains(memberChain)
            };
        }
    }
}
