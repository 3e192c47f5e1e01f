/*
 * Holds the computed size of one header node. Length is its extent along its own region's axis and
 * depth is its extent across it. Spans are mapped to screen directions by region: HorizontalSpan
 * and VerticalSpan pick the length span or the depth span depending on whether the node is in a
 * column or a row header.
 */
using System;

namespace GarmeFen.Presentation.PivotTables
{
	public class PivotTableHeaderNode : IPivotTableHeaderNode
	{
		private readonly PivotTableRegion _region;
		private readonly int _length;
		private readonly int _depth;
		private readonly int _lengthSpan;
		private readonly int _depthSpan;

		public PivotTableHeaderNode(PivotTableRegion region, int length, int depth, int lengthSpan, int depthSpan)
		{
			if (region != PivotTableRegion.Column && region != PivotTableRegion.Row)
			{
				throw new ArgumentException("The region can be only 'Column' or 'Row'.", "region");
			}

			_region = region;
			_length = length;
			_depth = depth;
			_lengthSpan = lengthSpan;
			_depthSpan = depthSpan;
		}

		public PivotTableRegion Region
		{
			get { return _region; }
		}
		public int Length
		{
			get { return _length; }
		}
		public int Depth
		{
			get { return _depth; }
		}
		public int DepthSpan
		{
			get { return _depthSpan; }
		}

		public int HorizontalSpan
		{
			get { return GetSpan(PivotTableRegion.Column); }
		}
		public int VerticalSpan
		{
			get { return GetSpan(PivotTableRegion.Row); }
		}

		/// <summary>
		/// A span in the node's own direction is the length span; the other direction is the depth
		/// span. For example, a Column node with lengthSpan 3 and depthSpan 1 is 3 wide and 1 tall,
		/// while a Row node with the same values is 1 wide and 3 tall.
		/// </summary>
		private int GetSpan(PivotTableRegion region)
		{
			return _region == region ? _lengthSpan : _depthSpan;
		}
	}
}
