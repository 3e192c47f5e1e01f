/*
 * Merges a delta tree of partial tuple nodes onto a base tree in place, matching children level by
 * level by Member. The tree-level MergeOnto strips spacer nodes from the base, recurses from the
 * two roots, and regrows spacer vines afterwards unless told not to. At each level, matched
 * children are merged recursively first. Then, depending on the flags, delta children absent from
 * the base are cloned in, base children are reordered to follow the delta's ordered children, or
 * blank delta children inside the page window are inserted. A per-level dictionary of base
 * children keyed by Member is shared by these steps, and AddMissingNodes updates it so that
 * ReorderChildren sees the new clones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;

namespace Pelvazo.XpressionGrid
{
    public static class ModelMerge
    {
        /// <summary>
        /// The base tree is changed in place; the flags are passed unchanged down the whole
        /// recursion, except that the page flags narrow per sibling group.
        /// </summary>
        public static void MergeOnto(this NTree<PartialTupleTreeNodeInfo> deltaTree, NTree<PartialTupleTreeNodeInfo> baseTree, bool applyOrdering, bool addMissingNodes, bool suppressSpacerVines, bool isFirstPage, bool isLastPage)
        {
            // Spacers are removed first so that only member nodes take part in the matching and
            // reordering below, and GrowSpacerVines rebuilds them on the merged result.
            StripSpacerNodes(baseTree);
            deltaTree.Root.MergeOnto(baseTree.Root, applyOrdering, addMissingNodes, isFirstPage, isLastPage);
            if (!suppressSpacerVines) PartialTupleTreeFactory.GrowSpacerVines(baseTree);
        }

        public static void MergeOnto(this NTreeNode<PartialTupleTreeNodeInfo> deltaNode, NTreeNode<PartialTupleTreeNodeInfo> baseNode, bool applyOrdering, bool addMissingNodes, bool isFirstPage, bool isLastPage)
        {
            //This flag propagates upward from a child to its parent.
            if (baseNode.NodeValue != null)
            {
                // A base node becomes ordered once any delta node merged onto it is ordered, and
                // the flag is never cleared here.
                baseNode.NodeValue.IsOrdered |= deltaNode.NodeValue.IsOrdered;

                //As we are descending a tree and matching delta nodes to their base counterparts,
                //We have to make sure enough room exists for the new nodes being mapped in to not spill out to the left.
                baseNode.NodeValue.FirstLeafIndex = Math.Min(baseNode.NodeValue.FirstLeafIndex, deltaNode.NodeValue.FirstLeafIndex);
            }

            // A delta leaf ends the descent. The base children are grouped by Member before any
            // insertion or reordering, so later steps see the pre-merge sibling groups, and
            // several base siblings may share one Member.
            if (deltaNode.Children.Any())
            {
                //Copy it for later use.
                Dictionary<Pelvazo.Query.CubeModel.IPelvazoMember, IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>>> baseChildren = baseNode.Children.GroupBy(n => n.NodeValue.Member).ToDictionary(g => g.Key, g => g.AsEnumerable()); 

                NTreeNode<PartialTupleTreeNodeInfo> firstPositionedBaseChild, lastPositionedBaseChild;
                // Yields the first node of the first matched base group and the last node of the
                // last matched group, or null for both when no delta child matched.
                MergeChildren(deltaNode, applyOrdering, addMissingNodes, isFirstPage, isLastPage, baseChildren, out firstPositionedBaseChild, out lastPositionedBaseChild);

                // Only delta children with no base group are cloned in, so nothing is merged
                // twice; this runs before reordering because it registers the clones in
                // baseChildren.
                if (addMissingNodes) AddMissingNodes(baseNode, deltaNode.Children, baseChildren);
                if (applyOrdering) ReorderChildren(deltaNode, baseNode, baseChildren);

                //The node values in the page cut will be blank.
                if (!addMissingNodes)
                {
                    // This guard keeps BlanksOnPage from reading a null bound: off the first page
                    // a first hit must exist, and off the last page a last hit must exist.
                    if ((isFirstPage || firstPositionedBaseChild != null) && (isLastPage || lastPositionedBaseChild != null))
                        MergeBlankNodes(deltaNode, baseNode, isFirstPage, isLastPage, baseChildren, firstPositionedBaseChild, lastPositionedBaseChild);
                }
            }
        }

        /// <summary>
        /// Each delta child is merged onto every base sibling sharing its Member, following the
        /// order of the delta children.
        /// </summary>
        private static void MergeChildren(NTreeNode<PartialTupleTreeNodeInfo> deltaNode, bool applyOrdering, bool addMissingNodes, bool isFirstPage,
            bool isLastPage, Dictionary<Pelvazo.Query.CubeModel.IPelvazoMember, IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>>> baseChildren,
            out NTreeNode<PartialTupleTreeNodeInfo> firstPositionedBaseChild, out NTreeNode<PartialTupleTreeNodeInfo> lastPositionedBaseChild)
        {
            firstPositionedBaseChild = lastPositionedBaseChild = null;

            foreach (NTreeNode<PartialTupleTreeNodeInfo> deltaChild in deltaNode.Children)
            {
                // Delta children with no base counterpart are skipped here and are left to
                // AddMissingNodes or MergeBlankNodes.
                IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> baseSiblingCollection = baseChildren.GetOrDefault(deltaChild.NodeValue.Member);

				if (baseSiblingCollection != null)
                {
                    foreach (NTreeNode<PartialTupleTreeNodeInfo> baseChild in baseSiblingCollection)
                    {
                        // Only the first entry of its sibling group carries the first-page flag
                        // down, while only the last entry carries the last-page flag down.
                        bool childAtFirstOnPage = isFirstPage && baseChild == baseSiblingCollection.First();
                        bool childAtLastOnPage = isLastPage && baseChild == baseSiblingCollection.Last();

                        MergeOnto(deltaChild, baseChild, applyOrdering, addMissingNodes, childAtFirstOnPage, childAtLastOnPage);

                        //Record the first and last sibling collections that have hits on this page.
                        if (firstPositionedBaseChild == null) firstPositionedBaseChild = baseSiblingCollection.First();
                        // Example: delta children a, b, c with base groups only for b = [b1, b2]
                        // and c = [c1] end with first b1 and last c1.
                        lastPositionedBaseChild = baseSiblingCollection.Last();
                    }
                }
            }
        }

        /// <summary>
        /// Puts the base children of ordered delta members in delta order, then puts the remaining
        /// base children back next to the ordered neighbours they had before.
        /// </summary>
        private static void ReorderChildren(NTreeNode<PartialTupleTreeNodeInfo> deltaNode, NTreeNode<PartialTupleTreeNodeInfo> baseNode, Dictionary<Pelvazo.Query.CubeModel.IPelvazoMember, IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>>> baseChildren)
        {
            // Records each child's position before the list is replaced, because CameBefore
            // compares against these indexes.
            baseNode.Children.ForEach((n, i) => n.NodeValue.OriginalSiblingIndex = i);

            // ToList is needed because GroupUnorderedNodes is lazy and reads baseNode.Children,
            // which the next line replaces.
            List<UnorderedNodeGroup> unorderedBaseChildren = GroupUnorderedNodes(deltaNode.Children, baseNode.Children).ToList();
            // Ordered delta children with no base group are dropped by NotNull, and a group
            // holding several siblings keeps its own order when flattened.
            baseNode.Children.ReplaceWith(OrderedBaseChildrenInDeltaOrder(deltaNode, baseChildren));
            InsertUnorderedNodes(baseNode.Children, unorderedBaseChildren);
        }

        /// <summary>
        /// Example: base [A, x, y, B, z] with A and B ordered in the delta yields {prior A, x y,
        /// subsequent B}, then {prior B, z, no subsequent}.
        /// </summary>
        private static IEnumerable<UnorderedNodeGroup> GroupUnorderedNodes(IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> deltaChildren, IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> baseChildren)
        {
            HashSet<Pelvazo.Query.CubeModel.IPelvazoMember> orderedNodeAddresses = BuildNodeAddressHashSet(deltaChildren);
            UnorderedNodeGroup unorderedNodes = null;
            NTreeNode<PartialTupleTreeNodeInfo> priorNode = null;

            foreach (NTreeNode<PartialTupleTreeNodeInfo> node in baseChildren)
            {
                // Only delta children flagged IsOrdered count, so a base child whose delta
                // counterpart is unordered also lands in a group.
                if (!orderedNodeAddresses.Contains(node.NodeValue.Member))
                {
                    unorderedNodes = unorderedNodes ?? new UnorderedNodeGroup { PriorNode = priorNode };
                    unorderedNodes.UnorderedNodes.Add(node);
                }
                else
                {
                    if (unorderedNodes != null)
                    {
                        unorderedNodes.SubsequentNode = node;
                        yield return unorderedNodes;
                        unorderedNodes = null;
                    }

                    priorNode = node;
                }
            }

            // A trailing run has no SubsequentNode, just as a leading run has no PriorNode.
            if (unorderedNodes != null) yield return unorderedNodes;
        }

        private static HashSet<Pelvazo.Query.CubeModel.IPelvazoMember> BuildNodeAddressHashSet(IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> nodes)
        {
            return nodes.Where(n => n.NodeValue.IsOrdered).Select(n => n.NodeValue.Member).ToHashSet();
        }

        private static IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> OrderedBaseChildrenInDeltaOrder(NTreeNode<PartialTupleTreeNodeInfo> deltaNode, Dictionary<Pelvazo.Query.CubeModel.IPelvazoMember, IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>>> baseChildren)
        {
            return deltaNode.Children.Where(n => n.NodeValue.IsOrdered).Select(n => baseChildren.GetOrDefault(n.NodeValue.Member)).NotNull().Flatten();
        }

        /// <summary>
        /// A group without PriorNode goes to the front, which also covers the case where no base
        /// child was ordered. A group with only a PriorNode is appended.
        /// </summary>
        private static void InsertUnorderedNodes(List<NTreeNode<PartialTupleTreeNodeInfo>> orderedBaseChildren, IEnumerable<UnorderedNodeGroup> unorderedBaseChildren)
        {
            foreach (UnorderedNodeGroup unorderedNodes in unorderedBaseChildren)
            {
                if (unorderedNodes.PriorNode == null)
                {
                    orderedBaseChildren.InsertRange(0, unorderedNodes.UnorderedNodes);
                }
                else if (unorderedNodes.SubsequentNode == null)
                {
                    orderedBaseChildren.AddRange(unorderedNodes.UnorderedNodes);
                }
                else
                {
                    InsertGroupBetweenBounds(orderedBaseChildren, unorderedNodes);
                }
            }
        }

        /// <summary>
        /// Finds the first bound of the group, then inserts before the next node that is the other
        /// bound or was originally after the group's first node. Example: reordered [B, A] with
        /// group {prior A, x, subsequent B} meets B, then A, so x goes to index 1, giving [B, x,
        /// A].
        /// </summary>
        private static void InsertGroupBetweenBounds(List<NTreeNode<PartialTupleTreeNodeInfo>> orderedBaseChildren, UnorderedNodeGroup group)
        {
            bool hasLeadingNode = false;

            for (int index = 0; index < orderedBaseChildren.Count; index++)
            {
                NTreeNode<PartialTupleTreeNodeInfo> orderedBaseChild = orderedBaseChildren[index];

                if (!hasLeadingNode)
                    hasLeadingNode = group.BoundByNode(orderedBaseChild);
                else if (group.BoundByNode(orderedBaseChild) || group.CameBefore(orderedBaseChild))
                {
                    orderedBaseChildren.InsertRange(index, group.UnorderedNodes);
                    return;
                }
            }
        }

        private class UnorderedNodeGroup
        {
            public NTreeNode<PartialTupleTreeNodeInfo> PriorNode;
            public NTreeNode<PartialTupleTreeNodeInfo> SubsequentNode;
            public List<NTreeNode<PartialTupleTreeNodeInfo>> UnorderedNodes = new List<NTreeNode<PartialTupleTreeNodeInfo>>();

            public bool BoundByNode(NTreeNode<PartialTupleTreeNodeInfo> siblingNode) { return siblingNode == PriorNode || siblingNode == SubsequentNode; }
            /// <summary>
            /// The group always holds at least one node, because one is added as soon as the group
            /// is created.
            /// </summary>
            public bool CameBefore(NTreeNode<PartialTupleTreeNodeInfo> siblingNode) { return UnorderedNodes.First().NodeValue.OriginalSiblingIndex < siblingNode.NodeValue.OriginalSiblingIndex; }
        }

        /// <summary>
        /// Inserts ordered blank delta children that lack a base counterpart, keeping their delta
        /// position relative to the matched groups within the page window.
        /// </summary>
        private static void MergeBlankNodes(NTreeNode<PartialTupleTreeNodeInfo> deltaNode, NTreeNode<PartialTupleTreeNodeInfo> baseNode, bool isFirstPage, bool isLastPage, Dictionary<Pelvazo.Query.CubeModel.IPelvazoMember, IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>>> baseChildren, NTreeNode<PartialTupleTreeNodeInfo> firstPositionedBaseChild, NTreeNode<PartialTupleTreeNodeInfo> lastPositionedBaseChild)
        {
            // On the first page the insertion marker starts before all children; otherwise it
            // starts at the first matched base child.
            NTreeNode<PartialTupleTreeNodeInfo> mostRecentlyMergedBaseChild = isFirstPage ? null : firstPositionedBaseChild;

            foreach (NTreeNode<PartialTupleTreeNodeInfo> deltaChild in BlanksOnPage(deltaNode, isFirstPage, isLastPage, firstPositionedBaseChild, lastPositionedBaseChild))
            {
                if (deltaChild.NodeValue.IsOrdered)
                {
                    IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> baseSiblingCollection = baseChildren.GetOrDefault(deltaChild.NodeValue.Member);

                    // Passing a matched group moves the marker to its last sibling, so blanks
                    // after it go behind the whole group.
                    if (baseSiblingCollection != null)
                    {
                        mostRecentlyMergedBaseChild = baseSiblingCollection.Last();
                    }
                    else if (deltaChild.NodeValue.IsBlank)
                    {
                        NTreeNode<PartialTupleTreeNodeInfo> missingNode = new NTreeNode<PartialTupleTreeNodeInfo>(deltaChild.NodeValue);
                        // Each inserted blank becomes the marker, so consecutive blanks keep their
                        // delta order.
                        int insertionPoint = mostRecentlyMergedBaseChild != null ? mostRecentlyMergedBaseChild.SiblingIndex + 1 : 0;
                        baseNode.InsertChild(insertionPoint, missingNode);
                        mostRecentlyMergedBaseChild = missingNode;
                    }
                }
            }
        }

        /// <summary>
        /// Example: base children with FirstLeafIndex 0, 4 and 9 and a first missing clone at 6 put
        /// all clones at index 2, before the child at 9; with no larger index they are appended.
        /// </summary>
        private static void AddMissingNodes(NTreeNode<PartialTupleTreeNodeInfo> baseNode, IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> deltaChildren, Dictionary<Pelvazo.Query.CubeModel.IPelvazoMember, IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>>> baseChildren)
        {
            List<NTreeNode<PartialTupleTreeNodeInfo>> missingNodes = deltaChildren.Where(deltaChild => !baseChildren.ContainsKey(deltaChild.NodeValue.Member)).Select(n => n.CloneRecursive()).ToList();

            if (missingNodes.Any())
            {
                //Alert: If there are multiple missing nodes, they will be added together, not necessarily in the best location within the sequence, but not far off.
                int missingNodesPosition = baseNode.Children.IndexOf(n => n.NodeValue != null && n.NodeValue.FirstLeafIndex > missingNodes.First().NodeValue.FirstLeafIndex);
                baseNode.InsertChildren(missingNodesPosition >= 0 ? missingNodesPosition : baseNode.Children.Count, missingNodes);
                // Registering the clones lets ReorderChildren find them by Member.
                missingNodes.ForEach(n => baseChildren[n.NodeValue.Member] = n.ToEnumerable());
            }
        }

        //Should be considered a node *part* on this page since if this sequence of blank
        //nodes is positioned on a page, it was because a neighbor to the blank node has been added to this page
        //due to the alignment of the Grid based on seed values (neighbors in the result set)
        private static IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> BlanksOnPage(NTreeNode<PartialTupleTreeNodeInfo> deltaNode, bool isFirstPage, bool isLastPage, NTreeNode<PartialTupleTreeNodeInfo> firstPositionedBaseChild, NTreeNode<PartialTupleTreeNodeInfo> lastPositionedBaseChild)
        {
            // Off the first page, children before the one matching the first hit's Member are
            // skipped. Off the last page, the child matching the last hit's Member and everything
            // after it are cut. Example: delta [a, b, c, d, e] with hits c and e on a middle page
            // yields c, d.
            return deltaNode.Children.SkipWhile(n => !isFirstPage && !n.NodeValue.Member.Equals(firstPositionedBaseChild.NodeValue.Member)).TakeWhile(n => isLastPage || !n.NodeValue.Member.Equals(lastPositionedBaseChild.NodeValue.Member));
        }

        /// <summary>
        /// Each matching node's children are lifted into its parent at the node's place, and then
        /// the node is removed.
        /// </summary>
        private static void StripNodes(NTree<PartialTupleTreeNodeInfo> tree, Predicate<NTreeNode<PartialTupleTreeNodeInfo>> condition)
        {
            foreach (NTreeNode<PartialTupleTreeNodeInfo> node in tree.PreOrder)
            {
                if (condition(node))
                {
                    foreach (NTreeNode<PartialTupleTreeNodeInfo> child in node.Children)
                    {
                        // If SiblingIndex reports the node's current position, each insert pushes
                        // the node right, so the children keep their order: [P, S, Q] with S
                        // holding c1, c2 becomes [P, c1, c2, S, Q], then [P, c1, c2, Q].
                        node.Parent.InsertChild(node.SiblingIndex, child);
                    }
                    node.Parent.RemoveChild(node);
                }
            }
        }

        /// <summary>
        /// Only nodes whose value is flagged IsSpacer are stripped, and nodes with a null value
        /// stay.
        /// </summary>
        private static void StripSpacerNodes(NTree<PartialTupleTreeNodeInfo> tree)
        {
            StripNodes(tree, node => node.NodeValue != null && node.NodeValue.IsSpacer);
        }
   }
}
