/*
 * Wraps a cell set node and forwards every member to it except Children, which passes the wrapped
 * node's children through a FilterNodes delegate.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Resources.CellSets;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.XpressionGrid
{
	public class FilteredCellSetNode: ICellSetNode
	{
		private readonly ICellSetNode _node;
		private readonly FilterNodes _filter;

		public FilteredCellSetNode(ICellSetNode node, FilterNodes filter)
		{
			_node = node;
			_filter = filter;
		}

		public IEnumerable<ICellSetNode> Children
		{
			// The filter runs on each read of Children. The returned children are not wrapped
			// here, so only this level is filtered unless the delegate wraps them.
			get { return _filter(_node.Children); }
		}

		public IPelvazoMember Member
		{
			get { return _node.Member; }
		}

		public IPelvazoTuple Tuple
		{
			get { return _node.Tuple; }
		}

		public string Hierarchy
		{
			get { return _node.Hierarchy; }
		}

		public int LNum
		{
			get { return _node.LNum; }
		}

		public bool IsLeafMember
		{
			get { return _node.IsLeafMember; }
		}

		public bool IsBlank
		{
			get { return _node.IsBlank; }
		}

		public bool IsSummary
		{
			get { return _node.IsSummary; }
		}

		public bool IsAggregate
		{
			get { return _node.IsAggregate; }
		}

		public string Caption
		{
			get { return _node.Caption; }
		}

		public DateTime? Date
		{
			get { return _node.Date; }
		}

		public NodeMemberHash MemberHash => _node.MemberHash;
	}

}
