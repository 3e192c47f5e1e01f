/*
 * Reuses the parent's last child when it is for the same member and otherwise appends a new one,
 * so only adjacent repeats merge: members X, X, Y, X give children X, Y, X.
 */
using System;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.CubeModel;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Query.CubeModel;

namespace Pelvazo.XpressionGrid
{
	internal class GroupWithLastStrategy : SiblingGroupingStrategy
	{
		public override NTreeNode<PartialTupleTreeNodeInfo> GroupWithSibling([NotNull] NTreeNode<PartialTupleTreeNodeInfo> parent, [NotNull] PelvazoMember childMember)
		{
			if (parent == null)
				throw new ArgumentNullException("parent");

			if (childMember == null)
				throw new ArgumentNullException("childMember");

			return MatchingLastChild(parent, childMember) ?? AddNewChild(parent, childMember);
		}

		private static NTreeNode<PartialTupleTreeNodeInfo> MatchingLastChild(NTreeNode<PartialTupleTreeNodeInfo> parent, PelvazoMember childMember)
		{
			if (!LastChildIsForSameMember(parent, childMember))
				return null;

			return parent.Children.Last();
		}

		/// <summary>
		/// Returns false for a childless parent or for a last child with a null NodeValue; the null
		/// check runs before Member is read.
		/// </summary>
		private static bool LastChildIsForSameMember(NTreeNode<PartialTupleTreeNodeInfo> parent, PelvazoMember childMember)
		{
			return parent.HasChildren &&
				   parent.Children.Last().NodeValue != null &&
				   parent.Children.Last().NodeValue.Member.Equals(childMember);
		}
	}
}
