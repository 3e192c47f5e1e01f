/*
 * Extension helpers for a tree of NTreeNode<PartialTupleTreeNodeInfo> nodes, mostly read-only
 * predicates that classify a node by its own NodeValue flags and by its parents (blank,
 * placeholder, summary, aggregate, spacer). PopulateAddresses walks down from the root's children
 * and gives each node a NodeAddress built from the members on its path. FindNodeByAddress relies
 * on those addresses, so they must be populated before any lookup. The remaining helpers build
 * captions, count spans for layout, prune emptied branches, and find the query's ResourcePart that
 * owns a node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.CubeModel;
using Pelvazo.Olap.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using Pelvazo.XpressionGrid;

namespace GarmeFen.Resources.CellSets
{
    public static class PartialTupleTreeExtensions
    {
        public static bool HasMember(this NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            return node.IsNotNull() && node.NodeValue.IsNotNull() && node.NodeValue.HasMember;
        }

        /// <summary>
        /// A node is an aggregate when its parent is ascendant and carries the same member, so the
        /// child repeats its parent's member as that parent's total.
        /// </summary>
        public static bool IsAggregate(this NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            return node.IsNotNull() && node.Parent.IsNotNull()
                   && node.Parent.NodeValue.IsNotNull() && node.Parent.NodeValue.IsAscendant
                   && node.Parent.NodeValue.Member.Equals(node.NodeValue.Member);
        }

        /// <summary>
        /// Blank if the node itself or any parent is blank. A placeholder node is never blank, even
        /// under a blank parent, because the lambda tests the original node's placeholder flag.
        /// </summary>
        public static bool IsBlank(this NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            return
                node.IsNotNull()
                && (node.NodeValue.IsNotNull() && node.NodeValue.IsBlank && !node.IsPlaceholder()
                    || node.Parents().Any(n => n.NodeValue.IsNotNull() && n.NodeValue.IsBlank && !node.IsPlaceholder()));
        }

        public static bool IsPlaceholder(this NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            return node.IsNotNull()
                   && node.NodeValue.IsNotNull() && node.NodeValue.IsPlaceholder;
        }

        public static bool IsSummary(this NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            return node.IsNotNull() && node.NodeValue.IsNotNull() && node.NodeValue.SummaryType != SummaryType.None;
        }

        /// <summary>
        /// Has no null guard on the node, and matches the measures hierarchy by the literal
        /// "[Measures]".
        /// </summary>
        public static bool IsNonMeasureUnderSummary(this NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            return node.Parents().Any(n => n.NodeValue is { IsSummary: true })
                   && node.NodeValue.Member.Hierarchy != "[Measures]";
        }

        /// <summary>
        /// Overall summaries are always styled, but subtotals only in the Collapsible state, which
        /// IsExpandedSubtotal treats as expanded.
        /// </summary>
        public static bool IsSummaryStyled(this NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            return node.IsNotNull()
                   && node.NodeValue.IsNotNull()
                   &&
                   (node.NodeValue.SummaryType == SummaryType.OverallSummary
                    ||
                    (node.NodeValue.SummaryType == SummaryType.Subtotal
                     && node.NodeValue.ExpandableState == ExpandableState.Collapsible));
        }

        /// <summary>
        /// The state names give the action still available: Expandable means the subtotal is
        /// collapsed now, and Collapsible means it is expanded.
        /// </summary>
        public static bool IsCollapsedSubtotal(this NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            return node.NodeValue.SummaryType == SummaryType.Subtotal
                   && node.NodeValue.ExpandableState == ExpandableState.Expandable;
        }

        public static bool IsExpandedSubtotal(this NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            return node.NodeValue.SummaryType == SummaryType.Subtotal
                   && node.NodeValue.ExpandableState == ExpandableState.Collapsible;
        }
        public static bool IsPelvazoMember(this NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            return node.HasMember() && QueryPart.IsPelvazoMemberUniqueName(node.NodeValue.Member.UniqueName);
        }

        /// <summary>
        /// A node with no descendants passes the first test, because All over an empty sequence is
        /// true.
        /// </summary>
        public static bool IsRowOrColumn(this NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            return AllDescendantsAreSpacers(node)
                   || (node.NodeValue.IsSummary && NoDescendantsAreMeasures(node));
        }

        private static bool NoDescendantsAreMeasures(NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            return
                node.PreOrder()
                    .Skip(1) // self
                    .None(n => n.HasMember() && n.NodeValue.Member.Hierarchy == "[Measures]");
        }

        private static bool AllDescendantsAreSpacers(NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            return node.PreOrder().Skip(1).All(n => n.NodeValue.IsSpacer);
        }

        public static IEnumerable<NTreeNode<T>> Parents<T>(this NTreeNode<T> node) where T : ICloneable
        {
            return NTree<T>.GetEnumeratorForNodeParents(node);
        }

        public static IEnumerable<NTreeNode<T>> Ancestry<T>(this NTreeNode<T> node) where T : ICloneable
        {
            return node.Iterate(n => n.Parent);
        }

        public static IEnumerable<NTreeNode<T>> PreOrder<T>(this NTreeNode<T> root) where T : ICloneable
        {
            return NTree<T>.ScanPreOrder(root);
        }

        public static IEnumerable<NTreeNode<T>> LeafNodesOnly<T>(this NTreeNode<T> root) where T : ICloneable
        {
            return NTree<T>.ScanLeafNodesOnly(root);
        }

        /// <summary>
        /// Returns the node itself when it is a non-spacer, else the first non-spacer in Parents
        /// order, or null when there is none.
        /// </summary>
        [CanBeNull]
        public static NTreeNode<PartialTupleTreeNodeInfo> GetClosestNonSpacer(this NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            return node.NodeValue.IsNotNull() && !node.NodeValue.IsSpacer
                ? node
                : node.Parents().FirstOrDefault(n => n.NodeValue.IsNotNull() && !n.NodeValue.IsSpacer);
        }

        /// <summary>
        /// Same search as GetClosestNonSpacer, but it also skips any candidate that has a summary
        /// among its parents.
        /// </summary>
        public static NTreeNode<PartialTupleTreeNodeInfo> GetClosestNonSpacerNotUnderSummary(this NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            return node.NodeValue.IsNotNull() && !node.NodeValue.IsSpacer && !node.IsUnderSummary()
                ? node
                : node.Parents()
                       .FirstOrDefault(n => n.NodeValue.IsNotNull() && !n.NodeValue.IsSpacer && !n.IsUnderSummary());
        }

        private static bool IsUnderSummary(this NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            return node.Parents().FirstOrDefault(n => n.NodeValue?.IsSummary ?? false)
                .IsNotNull();
        }

        /// <summary>
        /// Addresses must already be set by PopulateAddresses. PopulateAddresses never sets the
        /// root's address, and IsExactMatch excludes the root anyway.
        /// </summary>
        public static NTreeNode<PartialTupleTreeNodeInfo> FindNodeByAddress(this NTreeNode<PartialTupleTreeNodeInfo> node, NodeAddress address)
        {
            // Every node under a blank node shares one single-member address, so these are found
            // by a flat pre-order scan rather than by descending.
            if (IsBlankNodeAddress(address))
            {
                return node.PreOrder()
                           .FirstOrDefault(n => n.IsBlank() && n.NodeValue.Address.Equals(address));         
            }

            if (NoPartialMatch(node, address))
            {
                return null;
            }

            // Example: for the tuple {A, B}, a node with member A survives the prune, and its
            // child whose address is exactly {A, B} is returned.
            if (IsExactMatch(node, address))
            {
                return node;
            }

            // Null results from pruned subtrees are filtered out, as are matches whose aggregate
            // flag differs from the address's. SingleOrDefault throws if more than one child still
            // yields a match.
            return
                node.Children
                    .Select(n => n.FindNodeByAddress(address))
                    .SingleOrDefault(n => NodeAggregateValuesMatch(n, address));
        }

        private static bool IsBlankNodeAddress(NodeAddress address)
        {
            return address.Tuple.Members.IsSingular()
                   && PartialTupleTreeNodeInfo.IsBlankMember(address.Tuple.Members.Single().UniqueName);
        }

        /// <summary>
        /// Nodes without a member, and virtual nodes, are never pruned, because PopulateAddresses
        /// leaves their members out of their descendants' addresses.
        /// </summary>
        private static bool NoPartialMatch(NTreeNode<PartialTupleTreeNodeInfo> node,
            NodeAddress address)
        {
            return node.HasMember() && !node.NodeValue.IsVirtual &&
                   address.Tuple.Members.Contains(node.NodeValue.Member) == false;
        }

        private static bool IsExactMatch(NTreeNode<PartialTupleTreeNodeInfo> node,
            NodeAddress address)
        {
            return node.IsRoot == false && node.NodeValue.Address.Equals(address);
        }

        private static bool NodeAggregateValuesMatch(NTreeNode<PartialTupleTreeNodeInfo> node, NodeAddress address)
        {
            return node.IsNotNull() && node.IsAggregate() == address.IsAggregate;
        }

        /// <summary>
        /// Parents are reversed so captions run root-first. Aggregates are skipped so that a member
        /// repeated under its ascendant appears once, e.g. "Europe, France".
        /// </summary>
        public static string GetFullyQualifiedCaption(this NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            return
                node.Parents().Reverse()
                    .Append(node)
                    .Where(n => n.HasMember() && !n.IsAggregate())
                    .Select(n => n.NodeValue.Caption)
                    .Join(", ");
        }

        /// <summary>
        /// Uses the node's own caption, or else the nearest member-bearing non-aggregate parent's.
        /// First throws when no such node exists.
        /// </summary>
        public static string GetCaption(this NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            return
                node.ToEnumerable()
                    .Concat(node.Parents())
                    .First(n => n.HasMember() && !n.IsAggregate())
                    .NodeValue
                    .Caption;
        }

        /// <summary>
        /// Pruning cascades upward while a parent is left childless, but it stops at the root,
        /// which stays even when empty. A detached node is left unchanged.
        /// </summary>
        public static void RemoveRecursively(this NTreeNode<PartialTupleTreeNodeInfo> nodeToRemove)
        {
            var parent = nodeToRemove.Parent;
            if (parent.IsNotNull())
            {
                parent.RemoveChild(nodeToRemove);
                if (!parent.HasChildren && !parent.IsRoot)
                {
                    parent.RemoveRecursively();
                }
            }
        }

        /// <summary>
        /// The root gets no address, and each top-level child starts with an empty member list.
        /// </summary>
        public static void PopulateAddresses(this NTree<PartialTupleTreeNodeInfo> tree)
        {
            foreach (var c in tree.Root.Children)
            {
                c.PopulateAddresses(Enumerable.Empty<IPelvazoMember>());
            }
        }
        private static void PopulateAddresses(this NTreeNode<PartialTupleTreeNodeInfo> node, IEnumerable<IPelvazoMember> currentMembers)
        {
            // A blank node's whole subtree shares one non-aggregate address made of the blank
            // member alone, and recursion stops there.
            if (node.NodeValue.IsBlank)
            {
                var blankAddress = new NodeAddress(new PelvazoTuple(new[] { node.NodeValue.Member }), false);
                node.PreOrder().ForEach(n => { n.NodeValue.Address = blankAddress; });
                return;
            }

            var nodeMembers =
                node.HasMember() ? currentMembers.Append(node.NodeValue.Member) : currentMembers;

            // A node's own address includes its member even when virtual, but only non-virtual
            // members pass on to children. Example: A, then virtual V, then B gives {A}, {A, V}
            // and {A, B}.
            node.NodeValue.Address
                = new NodeAddress(
                    new PelvazoTuple(nodeMembers),
                    node.IsAggregate());

            if (node.HasMember() && !node.NodeValue.IsVirtual)
            {
                currentMembers = currentMembers.Append(node.NodeValue.Member);
            }
            foreach (var c in node.Children)
            {
                c.PopulateAddresses(currentMembers);
            }
        }

        /// <summary>
        /// The root itself is excluded, and each of its children becomes a top-level CellSetNode.
        /// </summary>
        public static ICellSetTree AsCellSetTree(this NTree<PartialTupleTreeNodeInfo> tree)
        {
            return new CellSetTree(tree.Root.Children.Select(c => new CellSetNode(c)));         
        }

        /// <summary>
        /// Counts the unbroken run of ascendant parents going upward. An aggregate drops one, since
        /// its direct parent is the ascendant copy of itself. Example: an aggregate under two
        /// ascendant levels gives 2 - 1 = 1.
        /// </summary>
        public static int GetCountOfAscendantParents(this NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            var count = 0;
            var current = node;
            while (current.Parent.IsNotNull()
                   && current.Parent.NodeValue.IsNotNull()
                   && current.Parent.NodeValue.IsAscendant)
            {
                count++;
                current = current.Parent;
            }
            if (node.IsAggregate())
            {
                count--;
            }
            return count;
        }

        /// <summary>
        /// For a non-summary, this is one plus the spacer chain below it. Example: a node whose
        /// first child is a spacer, whose own first child is a member, gives 1 + 1 = 2. For a
        /// summary, it is the count of nodes NodesToMeasure yields.
        /// </summary>
        public static int GetLevelSpan(this NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            return node.NodeValue.IsSummary == false
                ? GetCountOfSpacerNodesBelowMe(node) + 1
                : node.NodesToMeasure().Count();
        }

        /// <summary>
        /// Follows only the first child at each level and stops at the first node whose member is
        /// in the measures hierarchy. Memberless nodes never stop the walk.
        /// </summary>
        public static IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> NodesToMeasure(this NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            return
                node.Iterate(n => n.Children.FirstOrDefault())
                    .TakeWhile(n => n.HasMember() == false || (n.NodeValue.Member.Hierarchy != "[Measures]"));
        }

        /// <summary>
        /// Only the first child of each level is followed, so spacers in later children are not
        /// counted.
        /// </summary>
        private static int GetCountOfSpacerNodesBelowMe(NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            var count = 0;
            var current = node;
            while (current.HasChildren && current.Children[0].NodeValue.IsSpacer)
            {
                count++;
                current = current.Children[0];
            }
            return count;

        }

        /// <summary>
        /// The marker is embedded in unique names by DomGenerator, so a substring test identifies
        /// resource-part members.
        /// </summary>
        private static bool IsResourcePartUniqueName(this string uniqueName)
        {
            return uniqueName.Contains(DomGenerator.ResourcePartMarker);
        }

        private static bool IsResourcePartNode(this NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            return node.HasMember() && node.NodeValue.Member.UniqueName.IsResourcePartUniqueName();
        }

        /// <summary>
        /// The node itself is checked first, then its parents, so the nearest resource-part node
        /// wins.
        /// </summary>
        private static NTreeNode<PartialTupleTreeNodeInfo> FindResourcePartNode(this NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            return
                node.ToEnumerable()
                     .Concat(node.Parents())
                     .FirstOrDefault(IsResourcePartNode);
        }

        /// <summary>
        /// Returns null when no resource-part node exists, or when the query part found for that
        /// name is not a ResourcePart.
        /// </summary>
        public static ResourcePart FindResourcePart(this NTreeNode<PartialTupleTreeNodeInfo> node, MdxQuery query)
        {
            var resourcePartNode = FindResourcePartNode(node);
            return resourcePartNode.IsNull() ? null : QueryPart.FindQueryPart(query, resourcePartNode.NodeValue.Member.UniqueName) as ResourcePart;
        }
    }
}
