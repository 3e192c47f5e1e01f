/*
 * Defines a null chart theme, a factory that turns a cell-set tree into a formatted chart tree,
 * and the formatted chart node type. The null theme returns no colours, null colour values, a
 * border width of zero and top-centre legend placement. The factory maps each root of the cell-set
 * tree through the node factory. The resulting tree enumerates that mapping once when it is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Charts;
using GarmeFen.Resources.Themes;
using Pelvazo.Collections.Trees;
using Pelvazo.CubeModel;
using Pelvazo.Olap;
using Pelvazo.Collections;

namespace GarmeFen.Presentation.Charts
{
	public class NullChartTheme : IFormattedChartTheme
	{
		static NullChartTheme _instance;

		NullChartTheme() { }

		public static NullChartTheme Instance
		{
			get { return _instance ?? (_instance = new NullChartTheme()); }
		}

		public ComponentValueInfo Background
		{
			get { return null; }
		}

		public ComponentValueInfo BorderColor
		{
			get { return null; }
		}

		public int BorderWidth
		{
			get { return 0; }
		}

		public IEnumerable<string> Colors
		{
			get { return Array.Empty<string>(); }
		}

		public LegendPlacement LegendPlacement
		{
			get { return LegendPlacement.TopCenter; }
		}
	}

	public class FormattedChartTreeFactory : IFormattedChartTreeFactory
	{
		readonly IFormattedChartNodeFactory _nodeFactory;

		public FormattedChartTreeFactory(IFormattedChartNodeFactory nodeFactory)
		{
			if (nodeFactory == null)
				throw new ArgumentNullException(nameof(nodeFactory));

			_nodeFactory = nodeFactory;
		}

		public FormattedChartTree Create(ICellSetTree tree)
		{
			if (tree == null)
				throw new ArgumentNullException(nameof(tree));

			// `Select` is deferred, so `_nodeFactory` runs when `FormattedChartTree` calls
			// `ToList`. Each root starts from the empty tuple.
			var rootNodes = tree.RootNodes.Select(node => _nodeFactory.Create(node, EmptyPelvazoTuple.Instance));
			return new FormattedChartTree(tree.IsTimeOnly(), rootNodes);
		}
	}

	public class FormattedChartNode : ChartNode, IFormattedChartNode
	{
		readonly List<IFormattedChartNode> _children = new List<IFormattedChartNode>();

		public FormattedChartNode(string hierarchy, string memberHash)
			: base(hierarchy, memberHash) { }

		/// <summary>
		/// Both axis ids are nullable and settable; this class does not assign them.
		/// </summary>
		public Guid? XAxisId { get; set; }
		public Guid? YAxisId { get; set; }
		public Geography Geography { get; set; }

		public IEnumerable<IFormattedChartNode> Children
		{
			get { return _children; }
		}

		/// <summary>
		/// Children are appended in order without any duplicate check. Passing the same nodes twice
		/// adds them twice.
		/// </summary>
		public void AddChildren(IEnumerable<IFormattedChartNode> children)
		{
			_children.AddRange(children);
		}
	}
}
