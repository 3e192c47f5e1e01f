/*
 * Measures a column or row header tree and lays it out as a matrix. GetHeaderNode computes each
 * node's length, depth and depth span recursively and memoizes the result per node. The matrix
 * builder then uses those sizes both to size the matrix and to place every node. Column headers
 * grow rightward in length and downward in depth; row headers swap the two axes. Nodes without a
 * value, and, in row headers with ExcludeExpandedHeaders, ascendant or spacer nodes, take no depth
 * slot and get no cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;

namespace GarmeFen.Presentation.PivotTables
{
	public class PivotTableHeaderTree : IPivotTableHeaderTree, ITree<IPivotTableNode>
	{
		private readonly IPivotTableNode _rootNode;
		private readonly PivotTableRegion _region;
		private readonly PivotTableSettings _settings;
		/// <summary>
		/// Per-node size cache, keyed by node; it assumes the tree does not change after the first
		/// measurement.
		/// </summary>
		private readonly IDictionary<IPivotTableNode, IPivotTableHeaderNode> _cache;

		public PivotTableHeaderTree(IPivotTableNode node, PivotTableRegion region, PivotTableSettings settings)
		{
			if (region != PivotTableRegion.Column && region != PivotTableRegion.Row) {
				throw new ArgumentException( "The region can be only 'Column' or 'Row'.", "region" );
			}

			_rootNode = node ?? throw new ArgumentNullException( "node" );
			_region = region;
			_settings = settings;
			_cache = new Dictionary<IPivotTableNode, IPivotTableHeaderNode>();
		}

		public IPivotTableNode RootNode
		{
			get { return _rootNode; }
		}
		public IEnumerable<IPivotTableNode> RootNodes
		{
			// Exposes the single root through the tree interface.
			get { yield return _rootNode; }
		}

		public int Length
		{
			get { return GetLength(_rootNode); }
		}
		public int Depth
		{
			get { return GetDepth(_rootNode); }
		}

		public IMatrix<TElement> CreateMatrix<TElement>(Func<IPivotTableNode, IPivotTableHeaderNode, int, int, TElement> getElement)
		{
			if (getElement == null)
			{
				throw new ArgumentNullException("getElement");
			}

			var builder = new HeaderMatrixBuilder<TElement>(this, getElement);
			return builder.Create();
		}
		public IEnumerable<IPivotTableNode> GetLeaves()
		{
			return GetLeaves(_rootNode);
		}

		private int GetLength(IPivotTableNode node)
		{
			return GetHeaderNode(node).Length;
		}
		private int GetDepth(IPivotTableNode node)
		{
			return GetHeaderNode(node).Depth;
		}
		private int GetDepthSpan(IPivotTableNode node)
		{
			return GetHeaderNode(node).DepthSpan;
		}

		private static IEnumerable<IPivotTableNode> GetLeaves(IPivotTableNode node)
		{
			// A node without children is its own leaf, so leaves come out left to right in child
			// order.
			return (!node.Children.Any()) ? node.ToEnumerable() : node.Children.SelectMany(GetLeaves);
		}
		/// <summary>
		/// Length is the sum of the children's lengths, with 1 for a leaf. Depth is the deepest
		/// child's depth plus this node's own slot. Depth span starts at the node's own slot and is
		/// extended by the children only when every child is excluded from the matrix. For example,
		/// a valued node with two valued leaf children gets length 2, depth 2 and depth span 1.
		/// </summary>
		public IPivotTableHeaderNode GetHeaderNode(IPivotTableNode node)
		{
			var nodeInfo = _cache.GetOrDefault(node);
			if (nodeInfo == null)
			{
				var children = node.Children.ToList();

				int length = 1;
				int depth = IncludeNodeInDepth(node) ? 1 : 0;
				int depthSpan = depth;

				if (children.Any())
				{
					length = children.Sum(x => GetLength(x));
					depth = children.Max(x => GetDepth(x)) + depth;
					
					if (children.Any() && children.All(ExcludeNodeFromMatrix))
					{
						depthSpan = children.Max(x => GetDepthSpan(x)) + depthSpan;
					}
				}

				nodeInfo = new PivotTableHeaderNode(_region, length, depth, length, depthSpan);
				_cache.Add(node, nodeInfo);
			}
			return nodeInfo;
		}

		private bool IncludeNodeInDepth(IPivotTableNode node)
		{
			if (!node.HasValue)
				return false;

			// Column headers count every valued node. Row headers drop ascendant and spacer nodes
			// only when ExcludeExpandedHeaders is set.
			return _region != PivotTableRegion.Row || !_settings.ExcludeExpandedHeaders() || (!node.IsAscendant && !node.IsSpacer);
		}

		/// <summary>
		/// Also used by the matrix formatter, where excluded nodes produce no formatted cell.
		/// </summary>
		public static bool ExcludeNodeFromMatrix(IPivotTableNode node) {
			return node.IsSpacer || IsNonMeasureUnderSummary( node );
		}

		private static bool IsNonMeasureUnderSummary(IPivotTableNode node) {
			return node.IsUnderSummary && !node.IsMeasure;
		}
			

		/// <summary>
		/// Builds one matrix per call, sized from the root's measurements before any cell is
		/// filled.
		/// </summary>
		private class HeaderMatrixBuilder<TElement>
		{
			private readonly PivotTableHeaderTree _owner;
			private readonly Matrix<TElement> _matrix;
			private readonly Func<IPivotTableNode, IPivotTableHeaderNode, int, int, TElement> _getElement;

			public HeaderMatrixBuilder(PivotTableHeaderTree owner, Func<IPivotTableNode, IPivotTableHeaderNode, int, int, TElement> getElement)
			{
				_owner = owner;
				_getElement = getElement;

				switch (_owner._region)
				{
					case PivotTableRegion.Column:
						// Column matrix is length wide and depth tall; the row case swaps these.
						_matrix = new Matrix<TElement>(_owner.GetLength(_owner._rootNode), _owner.GetDepth(_owner._rootNode));
						break;
					case PivotTableRegion.Row:
						_matrix = new Matrix<TElement>(_owner.GetDepth(_owner._rootNode), _owner.GetLength(_owner._rootNode));
						break;
					default:
						throw new NotSupportedException(String.Format("A PivotTableHeader cannot be defined in region {0}", _owner._region));
				}
			}

			public IMatrix<TElement> Create()
			{
				FillMatrixThrough(_owner._rootNode, 0, 0);

				return _matrix;
			}

			/// <summary>
			/// Children are laid side by side along the length axis at cumulative offsets. They
			/// move one step deeper only when this node itself takes a depth slot. For example,
			/// under a valueless root, children of lengths 2 and 1 start at length offsets 0 and 2,
			/// both at depth 0. The node's own element is written at its section origin after its
			/// children are placed.
			/// </summary>
			private void FillMatrixThrough(IPivotTableNode node, int sectionXIndex, int sectionYIndex)
			{
				int lengthIndex = 0;
				bool includeNodeInDepth = _owner.IncludeNodeInDepth(node);
				int depthIndex = includeNodeInDepth ? 1 : 0;
				foreach (var child in node.Children)
				{
					switch (_owner._region)
					{
						case PivotTableRegion.Column:
							FillMatrixThrough(child, sectionXIndex + lengthIndex, sectionYIndex + depthIndex);
							break;
						case PivotTableRegion.Row:
							FillMatrixThrough(child, sectionXIndex + depthIndex, sectionYIndex + lengthIndex);
							break;
					}
					lengthIndex += _owner.GetLength(child);
				}

				var nodeInfo = _owner.GetHeaderNode(node);
				if (includeNodeInDepth)
				{
					_matrix[sectionXIndex, sectionYIndex] = _getElement.Invoke(node, nodeInfo, sectionXIndex, sectionYIndex);
				}
			}
		}
	}
}
