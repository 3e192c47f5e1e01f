/*
 * Reconciles a cell set resource's stored positioning trees with a freshly queried snapshot, one
 * axis at a time for the first two axes. For each axis it merges sibling nodes with the same
 * member, drops positioning nodes whose hierarchy does not match the snapshot at that depth, and
 * prunes branches without blank nodes when an order template reordered the query. It then merges
 * the positioning onto the snapshot tree. Everything runs under a lock on the resource's
 * positioning collection, and the snapshot's node cache is cleared after each axis.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.XpressionGrid;

namespace GarmeFen.Resources.CellSets
{
	public class PositioningHelper
	{
		private readonly CellSetSnapshot _cellSetSnapshot;
		private readonly CellSetResource _resourceInstance;

		public PositioningHelper(CellSetSnapshot snapshot, CellSetResource resourceInstance)
		{
			_cellSetSnapshot = snapshot;
			_resourceInstance = resourceInstance;
		}

		private CellSetResource ResourceInstance => _resourceInstance;
		public bool SuppressSpacerVines { get; set; }

		public void ApplyPositioning()
		{
			lock (ResourceInstance.Positioning)
			{
				for (var i = 0; i < 2; i++)
				{
					var tree = _cellSetSnapshot.Trees.ElementAt(i);
					CleanUpDuplicates(ResourceInstance.Positioning[i].Root);
					CleanUpPositioningWithWrongDimensionality(tree, i);
					CleanUpPositioningIfQueryCausedReorder(i);
					ApplyPositioning(tree, i);
					_cellSetSnapshot.ClearNodesCache();
				}
			}
		}

		private static void CleanUpDuplicates(NTreeNode<PartialTupleTreeNodeInfo> parent)
		{
			// Siblings are grouped by member in order of first appearance. Each group keeps its
			// first node, which takes every child of the group. Recursion repeats this at each
			// level, so siblings A, B, A become A, B.
			parent.Children.Init(parent.Children.GroupBy(n => n.NodeValue.Member).Select(MergeDuplicatesChildren).ToList());
			parent.Children.ForEach(CleanUpDuplicates);
		}

		private static NTreeNode<PartialTupleTreeNodeInfo> MergeDuplicatesChildren
			(IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> duplicates)
		{
			var first = duplicates.First();
			var children = duplicates.SelectMany(n => n.Children).ToList();
			first.Children.Clear();
			first.AddChildren(children);
			return first;
		}

		private void CleanUpPositioningWithWrongDimensionality(NTree<PartialTupleTreeNodeInfo> tree, int axisIndex)
		{
			// A root whose only child is a placeholder is left untouched.
			if (tree.Root.Children.Count == 1 && tree.Root.Children[0].NodeValue.IsPlaceholder)
			{
				return;
			}

			var maxDepth = tree.GetMaxDepth(tree.Root);
			for (var depth = 1; depth < maxDepth; depth++)
			{
				// The first non-blank node at this depth, or its nearest ancestor with a member,
				// sets the hierarchy expected at this depth.
				var exemplarNode = tree.GetEnumeratorForNodesAtLevel(depth).First(n => !n.IsBlank());
				exemplarNode = exemplarNode.ToEnumerable().Concat(exemplarNode.Parents()).First(n => n.HasMember());

				// A shallow copy is enumerated because nodes are removed inside the loop.
				foreach (var node in ResourceInstance.Positioning[axisIndex]
					.GetEnumeratorForNodesAtLevel(depth).EnumerateShallowCopy())
				{
					if (!node.IsBlank() && node.NodeValue.Member.Hierarchy != exemplarNode.NodeValue.Member.Hierarchy)
					{
						PromoteBlankDescendants(node);
						node.Parent.RemoveChild(node);
					}
					else if (depth == maxDepth - 1)
					{
						PromoteBlankDescendants(node);
						node.Children.Clear();
					}
				}
			}
		}

		/// <summary>
		/// Blank descendants (pre-order, excluding the node itself) are inserted right after the
		/// node among its siblings; Math.Min clamps that index to the sibling count.
		/// </summary>
		private static void PromoteBlankDescendants(NTreeNode<PartialTupleTreeNodeInfo> baseNode)
		{
			// If we're not the root...
			if (!baseNode.IsRoot)
			{
				// Take any blank descendants...
				baseNode.Parent.InsertChildren(Math.Min(baseNode.Parent.Children.Count, baseNode.SiblingIndex + 1),
					NTree<PartialTupleTreeNodeInfo>.ScanPreOrder(baseNode).Skip(1).Where(n => n.NodeValue.IsBlank));
			}
		}

		private void CleanUpPositioningIfQueryCausedReorder(int axis)
		{
			if (QueryCausedReorder(ResourceInstance.Query.Axes[axis]))
			{
				RemovePositioningNodes(ResourceInstance.Positioning[axis].Root);
			}
		}

		/// <summary>
		/// Returns whether the subtree holds a blank node. A child branch is removed only if it
		/// holds none and no blank has been seen yet; once hadOne is set, later siblings are kept.
		/// </summary>
		public static bool RemovePositioningNodes(NTreeNode<PartialTupleTreeNodeInfo> node)
		{
			var hadOne = node.Children.Any(n => n.IsBlank());
			foreach (var child in node.Children.EnumerateShallowCopy())
			{
				var childContainedOne = RemovePositioningNodes(child);
				if (!childContainedOne && !hadOne)
				{
					node.RemoveChild(child);
				}

				hadOne |= childContainedOne;
			}

			return hadOne;
		}

		private bool QueryCausedReorder(Axis axis)
		{
			bool containsCompoundFilter;
			// Reordered flags are reset after reading, so each reorder is reported once. The
			// result is true if any flagged part has only Order templates among its template
			// ancestors, which includes having no template ancestors at all.
			var reorders = QueryPartTraversal.RecurseOnQuery(axis, qp => QueryPart.GetReordered(qp), null, null, null,
				null,
				out containsCompoundFilter);
			var hasOrderTemplate = reorders.Any(qp =>
				QueryPartTraversal.GetAncestry(ResourceInstance.Query, qp.Guid).OfType<TypedTemplateInstance>()
					.All(t => t.TemplateInstance.TemplateType == TemplateType.Order));
			reorders.ForEach(qp => QueryPart.SetReordered(qp, false));
			return hasOrderTemplate;
		}

		private void ApplyPositioning(NTree<PartialTupleTreeNodeInfo> tree, int axis)
		{
			// This is true when the axis has no OrderBy entries.
			var hasQueryOrder = ResourceInstance.OrderBy[axis].None();

			ModelMerge.MergeOnto(
				ResourceInstance.Positioning[axis],
				tree,
				hasQueryOrder,
				false,
				SuppressSpacerVines,
				_cellSetSnapshot.IsFirstPage(axis),
				_cellSetSnapshot.IsLastPage(axis));
		}
	}
}
