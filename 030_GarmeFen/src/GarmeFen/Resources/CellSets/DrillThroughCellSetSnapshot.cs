/*
 * Snapshot of one drill-through page that caps rows at the query's MaxRows. It reports one
 * tree-level set built from the column tree, always includes axis tuples and is not expandable. It
 * clips the pageable height to MaxRows and raises a size warning when the full height exceeds that
 * limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.XpressionGrid;

namespace GarmeFen.Resources.CellSets;

public class DrillThroughCellSetSnapshot : CellSetSnapshot
{
	public DrillThroughCellSetSnapshot(CellSetResource cellSetResource, IPagingRectangle page) : base(cellSetResource, page)
	{
	}

	public override IEnumerable<HashSet<IPelvazoLevel>> BuildTreeLevelSets()
	{
		yield return BuildTreeLevelSet(ColumnTree, CubeDefinitionFactory.GetCubeDef(ResourceInstance.Connection));
	}

	protected override bool ShouldIncludeAxisTuples(Axis axis, bool ignoreEmptyAxis, bool blankNodePresent) => true;

	protected override bool IsLastVerticalPage => base.IsLastVerticalPage || PastRowLimit;

	protected override IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> ColumnsFromPageStart => AllColumnNodes.Skip(ColumnsStartIndex);

	protected override IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> CalculateVisibleRowNodes() => PastRowLimit
		? RowsFromPageStart.SkipLast(1, r => !GetTopLevelNode(r).NodeValue.IsSummary)
		: base.CalculateVisibleRowNodes();

	/// <summary>
	/// For example, RowsStart 90 with 15 rows on the page and MaxRows 100 gives 105 &gt; 100, so
	/// the page counts as the last vertical page and its visible rows are trimmed.
	/// </summary>
	private bool PastRowLimit => RowsStartIndex + RowsFromPageStart.Count() > MaxRows;

	private int ColumnsStartIndex => Page?.ColumnsStart ?? 0;

	private int RowsStartIndex => Page?.RowsStart ?? 0;

	/// <summary>
	/// Walks from the node up through its parents and returns the outermost one that has a member.
	/// </summary>
	private static NTreeNode<PartialTupleTreeNodeInfo> GetTopLevelNode(NTreeNode<PartialTupleTreeNodeInfo> node)
		=> node.Iterate(n => n.Parent).Last(n => n.HasMember());

	public override Pelvazo.Helpers.Size FullPageableSize
	{
		get
		{
			var baseSize = base.FullPageableSize;
			return new Pelvazo.Helpers.Size(baseSize.Width, Math.Min(baseSize.Height, (int)MaxRows));
		}
	}

	public override bool IsExpandable => false;

	private uint MaxRows => ((DrillThroughCellSet)ResourceInstance).DrillThroughQuery.MaxRows;

	public override string SizeWarning
	{
		get => FullCellSetSize.Height <= MaxRows ? null : CellSetResourceText.Message_MaxRowsExceeded;
	}
}
