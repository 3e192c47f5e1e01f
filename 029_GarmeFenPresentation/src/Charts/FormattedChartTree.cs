/*
 * Provides a tree of formatted chart root nodes plus a time-only flag. It also provides a null
 * tree that has no roots and returns false for the flag.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections.Trees;

namespace GarmeFen.Presentation.Charts
{
	public class FormattedChartTree : IFormattedChartTree
	{
		public FormattedChartTree(bool isTimeOnly, IEnumerable<IFormattedChartNode> children)
		{
			IsTimeOnly = isTimeOnly;
			// `ToList` enumerates the incoming sequence once, here. Any deferred work, such as
			// node creation in a `Select`, runs at construction.
			RootNodes = children.ToList();
		}

		public bool IsTimeOnly { get; }
		public IEnumerable<IFormattedChartNode> RootNodes { get; }
	}

	class NullFormattedChartTree : IFormattedChartTree
	{
		static NullFormattedChartTree _instance;

		/// <summary>
		/// The private constructor leaves `Instance` as the only way to get this object.
		/// </summary>
		NullFormattedChartTree() { }

		public static NullFormattedChartTree Instance
		{
			get { return _instance ?? (_instance = new NullFormattedChartTree()); }
		}

		public IEnumerable<IFormattedChartNode> RootNodes
		{
			get { return System.Array.Empty<IFormattedChartNode>(); }
		}

		public bool IsTimeOnly
		{
			get { return false; }
		}
	}
}
