/*
 * Deletes saved formatting from a cell set resource when the members, tuples, cells, nodes or
 * hierarchies it is keyed by are no longer found in the view's cached snapshots. Chart settings
 * are checked against the full snapshot. Pivot table styles, collapsed members, sort orders,
 * renames, measure formats and annotations are checked against the pivot table snapshot. A cache
 * with no existing snapshot leaves its settings untouched. All checks go through a few
 * DoesNotExist predicates, and a tuple fails as soon as one of its members is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Charts;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets
{
	public class CellSetResourceFormattingCleaner
	{
		public CellSetResourceFormattingCleaner(ICellSetViewState viewState)
		{
			_viewState     = viewState;
			// The resource is captured once here, so later calls edit this instance even if the
			// view state's ResourceInstance changes afterwards.
			_cellSetResource = _viewState.ResourceInstance;
		}

		private ICubeDefinition CubeDef
		{
			get { return _cellSetResource.CubeDef; }
		}

		public void RemoveUnusedFormatting()
		{
			var fullCachedCellSetSnapshot = _viewState.FullSnapshotCache.GetExistingSnapshot();

			if (fullCachedCellSetSnapshot != null)
			{
				RemoveChartUnusedFormatting(_cellSetResource.ChartAppearance, fullCachedCellSetSnapshot);
			}

			var pivotTableCachedCellSetSnapshot = _viewState.PivotTableSnapshotCache.GetExistingSnapshot();

			if (pivotTableCachedCellSetSnapshot != null)
			{
				RemovePivotTableUnusedFormatting(_cellSetResource.PivotTableAppearance, pivotTableCachedCellSetSnapshot);
				RemoveCellSetUnusedFormatting(pivotTableCachedCellSetSnapshot);
			}
		}

		private static void RemoveChartUnusedFormatting(ChartAppearanceSettings chartAppearanceSettings, ICellSetSnapshot cellSetSnapshot)
		{
			chartAppearanceSettings.Series.Series.RemoveAll(kvp => TupleDoesNotExistInSnapshot(kvp.Key, cellSetSnapshot));
			chartAppearanceSettings.Points.Points.RemoveAll(kvp => CellAddressDoesNotExistInSnapshot(kvp.Key, cellSetSnapshot));

			chartAppearanceSettings.SelectedData.Cells.RemoveAll(selection => ChartCellSelectionDoesNotExistInSnapshot(selection, cellSetSnapshot));
			chartAppearanceSettings.SelectedData.MajorNodes.RemoveAll(t => TupleDoesNotExistInSnapshot(t, cellSetSnapshot));
			chartAppearanceSettings.SelectedData.MinorNodes.RemoveAll(t => TupleDoesNotExistInSnapshot(t, cellSetSnapshot));
		}

		private void RemovePivotTableUnusedFormatting(PivotTableAppearanceSettings pivotTableAppearanceSettings, ICellSetSnapshot cellSetSnapshot)
		{
			pivotTableAppearanceSettings.CellStyles.RemoveAll(kvp => CellAddressDoesNotExistInSnapshot(kvp.Key, cellSetSnapshot));
			pivotTableAppearanceSettings.HeaderStyles.RemoveAll(kvp => NodeDoesNotExistInSnapshot(kvp.Key, cellSetSnapshot));
			pivotTableAppearanceSettings.HierarchyHeaderStyles.RemoveAll(kvp => HierarchyDoesNotExistInSnapshot(kvp.Key, cellSetSnapshot));
			// A row or column style is removed as soon as one member of its key is missing. A
			// member property is kept only while some visible node uses its level.
			pivotTableAppearanceSettings.RowAndColumnStyles.RemoveAll(kvp => kvp.Key.Members.Any(member => MemberDoesNotExistInSnapshot(member, cellSetSnapshot)));
			pivotTableAppearanceSettings.MemberProperties.RemoveAll(p => !IsMemberPropertyUsed(p, cellSetSnapshot));
		}

		/// <summary>
		/// A chart cell selection survives only if its cell tuple and both node tuples resolve; a
		/// missing member in any of the three removes it.
		/// </summary>
		private static bool ChartCellSelectionDoesNotExistInSnapshot(ChartCellSelection selection, ICellSetSnapshot cellSetSnapshot)
		{
			return TupleDoesNotExistInSnapshot(selection.CellTuple, cellSetSnapshot)
			       || TupleDoesNotExistInSnapshot(selection.NodeTuple1, cellSetSnapshot)
			       || TupleDoesNotExistInSnapshot(selection.NodeTuple2, cellSetSnapshot);
		}

		private void RemoveCellSetUnusedFormatting(ICellSetSnapshot cellSetSnapshot)
		{
			// Entries 0 and 1 of CollapsedMembers and of OrderBy are pruned with the same member
			// and tuple checks.
			_cellSetResource.CollapsedMembers[0].RemoveAll(member => MemberDoesNotExistInSnapshot(member, cellSetSnapshot));
			_cellSetResource.CollapsedMembers[1].RemoveAll(member => MemberDoesNotExistInSnapshot(member, cellSetSnapshot));
			_cellSetResource.OrderBy[0].RemoveAll(kvp => TupleDoesNotExistInSnapshot(kvp.Key, cellSetSnapshot));
			_cellSetResource.OrderBy[1].RemoveAll(kvp => TupleDoesNotExistInSnapshot(kvp.Key, cellSetSnapshot));
			_cellSetResource.MeasureFormatting.RemoveAll(kvp => TupleDoesNotExistInSnapshot(kvp.Key, cellSetSnapshot));
			_cellSetResource.HierarchyRenames.RemoveAll(kvp => HierarchyDoesNotExistInSnapshot(kvp.Key, cellSetSnapshot));
			_cellSetResource.MemberRenames.RemoveAll(kvp => MemberDoesNotExistInSnapshot(kvp.Key, cellSetSnapshot));
			_cellSetResource.CellAnnotations.RemoveAll(kvp => CellAddressDoesNotExistInSnapshot(kvp.Key, cellSetSnapshot));
		}

		private static bool NodeDoesNotExistInSnapshot(NodeAddress nodeAddress, ICellSetSnapshot cellSetSnapshot)
		{
			// The node is looked up by the hash stored in its address.
			return cellSetSnapshot.FindNode(nodeAddress.Hash) == null;
		}

		private static bool CellAddressDoesNotExistInSnapshot(CellAddress cellAddress, ICellSetSnapshot cellSetSnapshot)
		{
			// Scans every snapshot cell and rebuilds its address for each comparison, so each key
			// costs one pass over all cells.
			return cellSetSnapshot.Cells.None(c => new CellAddress(c.CellTuple).Equals(cellAddress));
		}

		private static bool HierarchyDoesNotExistInSnapshot(IPelvazoHierarchy hierarchy, ICellSetSnapshot cellSetSnapshot)
		{
			// Matches by unique name against the member of each node in RowHierarchies.
			return cellSetSnapshot.RowHierarchies.None(n => n.NodeValue.Member.UniqueName == hierarchy.UniqueName);
		}

		private static bool MemberDoesNotExistInSnapshot(IPelvazoMember member, ICellSetSnapshot cellSetSnapshot)
		{
			// The lookup key pairs the member hash with a flag for whether its unique name is a
			// summary name. The same hash with a different flag is therefore looked up as a
			// different member.
			return cellSetSnapshot.GetMember(new NodeMemberHash(member.Hash, QueryPart.IsSummaryUniqueName(member.UniqueName))) == null;
		}

		private static bool TupleDoesNotExistInSnapshot(IPelvazoTuple tuple, ICellSetSnapshot cellSetSnapshot)
		{
			// An empty tuple has no member that can fail, so it counts as existing.
			return tuple.Members.Any(member => MemberDoesNotExistInSnapshot(member, cellSetSnapshot));
		}

		private bool IsMemberPropertyUsed(IPelvazoMemberProperty pelvazoMemberProperty, ICellSetSnapshot cellSetSnapshot)
		{
			var nodesUsingProperty = cellSetSnapshot.VisibleRowNodes.Concat(cellSetSnapshot.VisibleColumnNodes);
			return IsMemberPropertyUsedByNodes(pelvazoMemberProperty, nodesUsingProperty);
		}

		private bool IsMemberPropertyUsedByNodes(IPelvazoMemberProperty pelvazoMemberProperty, IEnumerable<Pelvazo.Collections.Trees.NTreeNode<Pelvazo.XpressionGrid.PartialTupleTreeNodeInfo>> nodes)
		{
			// Walks the ancestry of every visible row and column node and skips null node values.
			// It resolves each member's level through the cube definition and stops at the first
			// level whose unique name equals the property's LevelUniqueName. Members with no
			// resolved level never match.
			return nodes.SelectMany(n => n.Ancestry())
			            .Select(n => n.NodeValue)
			            .NotNull()
			            .Select(n => new
			            {
				            n,
				            l = CubeDef.GetLevelForMember(n.Member)
			            })
			            .Any(pair => pair.l != null && pair.l.UniqueName == pelvazoMemberProperty.LevelUniqueName);
		}


		private readonly ICellSetViewState _viewState;
		private readonly CellSetResource   _cellSetResource;
	}

}
