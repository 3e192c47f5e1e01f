/*
 * Null-object cell set node. It has no children, member, hierarchy or date, an empty caption and
 * level 0. It counts as a leaf that is neither blank, summary nor aggregate, and uses the identity
 * member hash.
 */
using System;
using System.Collections.Generic;

using GarmeFen.Resources.CellSets;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.XpressionGrid
{
	public class EmptyCellSetNode : ICellSetNode
	{
		public IEnumerable<ICellSetNode> Children
		{
			get { yield break; }
		}

		public IPelvazoMember Member
		{
			get { return null; }
		}

		public IPelvazoTuple Tuple
		{
			// A new empty tuple is created on every read.
			get { return new PelvazoTuple(); }
		}

		public string Hierarchy
		{
			get { return null; }
		}

		public int LNum
		{
			get { return 0; }
		}

		public bool IsLeafMember
		{
			get { return true; }
		}

		public bool IsBlank
		{
			get { return false; }
		}

		public bool IsSummary
		{
			get { return false; }
		}

		public bool IsAggregate
		{
			get { return false; }
		}

		public string Caption
		{
			get { return String.Empty; }
		}

		public DateTime? Date
		{
			get { return null; }
		}

		public NodeMemberHash MemberHash => NodeMemberHash.Identity;
	}
}
