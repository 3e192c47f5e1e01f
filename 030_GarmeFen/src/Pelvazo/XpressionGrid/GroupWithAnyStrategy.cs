/*
 * Groups a member under a parent by reusing the child this instance created earlier for that
 * parent and member, even when other children were added in between. Otherwise it adds a new
 * child.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.CubeModel;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Query.CubeModel;

namespace Pelvazo.XpressionGrid
{
	internal class GroupWithAnyStrategy : SiblingGroupingStrategy
	{
		/// <summary>
		/// The cache is keyed by parent node, then by member, and holds only children created
		/// through this instance.
		/// </summary>
		private readonly IDictionary<NTreeNode<PartialTupleTreeNodeInfo>, IDictionary<IPelvazoMember, NTreeNode<PartialTupleTreeNodeInfo>>> _nodeChildren =
			new Dictionary<NTreeNode<PartialTupleTreeNodeInfo>, IDictionary<IPelvazoMember, NTreeNode<PartialTupleTreeNodeInfo>>>();

		public override NTreeNode<PartialTupleTreeNodeInfo> GroupWithSibling(NTreeNode<PartialTupleTreeNodeInfo> parent, PelvazoMember childMember)
		{
			if (parent == null)
				throw new ArgumentNullException("parent");

			if (childMember == null)
				throw new ArgumentNullException("childMember");

			return _nodeChildren.GetOrCreateNew(parent, () => new Dictionary<IPelvazoMember, NTreeNode<PartialTupleTreeNodeInfo>>())
								.GetOrCreateNew(childMember, () => AddNewChild(parent, childMember));
		}
	}
}
