/*
 * Wraps a cell-set snapshot so the pivot-table matrix code can read its column and row trees, its
 * row hierarchies, its empty flag and its display name, and can get header and content cell
 * formatters for given nodes. The current-members text is built lazily, at most once per adapter.
 * It is built only when at least one external filter applicable to the connection's database
 * carries a set. It is produced by evaluating a cloned calculated-member system resource against
 * the instance's filter providers. Any failure in that evaluation becomes a formatted error
 * message instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.CellSets;

using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Olap.Query;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;

namespace GarmeFen.Presentation.PivotTables {
	internal class CellSetSnapshotAdapter : ICellSetSnapshotAdapter {
		private readonly CellSetSnapshot _snapshot;

		private readonly Lazy<string> _currentMembers;

		public CellSetSnapshotAdapter( CellSetSnapshot snapshot ) {
			if (snapshot == null) {
				throw new ArgumentNullException( "snapshot" );
			}

			_snapshot = snapshot;
			// Deferred so the filter lookup and member evaluation run only when CurrentMembers is
			// first read; later reads return the cached string.
			_currentMembers = new Lazy<string>( GetCurrentMembersText );
		}

		public bool IsEmpty {
			get { return _snapshot.IsEmpty; }
		}
		public bool IsQueryRanDiagnosis {
			get { return _snapshot.ResourceInstance.Query.RanDiagnosis; }
		}
		public string Name {
			// An empty or missing name falls back to the localized "Untitled" text.
			get { return _snapshot.ResourceInstance.Name.NullIfEmpty()?.Value ?? CoreResourceText.Untitled; }
		}
		public string CurrentMembers {
			get { return _currentMembers.Value; }
		}
		public IPivotTableNode ColumnTreeRoot {
			// Each read wraps the root in a new node object, so two reads do not return the same
			// instance.
			get { return new PivotTableNode( _snapshot.ColumnTree.Root ); }
		}
		public IPivotTableNode RowTreeRoot {
			get { return new PivotTableNode( _snapshot.RowTree.Root ); }
		}
		public IEnumerable<IPivotTableNode> RowHierarchyNodes {
			get { return _snapshot.RowHierarchies.Select(x => new PivotTableNode(x)); }
		}

		public CellFormatting.IHeaderCellFormatter GetHeaderFormatter(IPivotTableNode node, PivotTableRegion type, int horizontalSpan, int verticalSpan, int rowIndex)
		{
			// Any region other than Column, including Row, gets a row header formatter, which
			// needs the whole snapshot and the row index.
			return type != PivotTableRegion.Column
				? new CellFormatting.RowHeaderCellFormatter( _snapshot, node, horizontalSpan, verticalSpan, rowIndex )
				: new CellFormatting.ColumnHeaderCellFormatter(_snapshot.ResourceInstance.PivotTableAppearance, node, horizontalSpan, verticalSpan);
		}
		public CellFormatting.IHeaderCellFormatter GetHierarchyHeaderFormatter(IPivotTableNode node, int horizontalSpan, int verticalSpan)
		{
			return new CellFormatting.HierarchyHeaderCellFormatter(_snapshot.ResourceInstance.PivotTableAppearance, node, horizontalSpan, verticalSpan);
		}
		public IContentCellFormatter GetContentFormatter(IPivotTableNode row, IPivotTableNode column, int rowIndex)
		{
			return new ContentCellFormatter(_snapshot, row, column, rowIndex);
		}

		private ICubeConnectionInfo Connection {
			get { return _snapshot.ResourceInstance.Connection; }
		}

		private string GetCurrentMembersText() {
			try {
				// All over an empty sequence is true, so no applicable filters at all also yields
				// an empty string.
				if (GetExternalFilters().All( x => x.Sets.None() )) {
					return String.Empty;
				}

				var resource = GetCurrentMembersResource();
				// The connection is assigned on the cloned copy, not on the object the system
				// resource service returned.
				resource.Connection = Connection;
				return new PelvazoCalculatedMemberEvaluator(resource).GetValue( _snapshot.ResourceInstance.CreateResourceFilterProviders(), false );
			}
			catch (LocalizedException ex) {
				return PivotTablePresentationText.Error_FailedToGenerateCurrentMembers.FormatWith( PivotTablePresentationText.Label_CurrentMembers, ex.SimpleErrorMessage );
			}
			catch (Exception ex) {
				return PivotTablePresentationText.Error_FailedToGenerateCurrentMembers.FormatWith( PivotTablePresentationText.Label_CurrentMembers, ex.Message );
			}
		}
		private IEnumerable<SetList> GetExternalFilters()
		{
			// Only filters that the providers report as applicable to the current connection's
			// database name are gathered.
			return _snapshot.ResourceInstance.CreateResourceFilterProviders().SelectMany(p => p.GetFiltersApplicableToCatalog(Connection.DatabaseName));
		}
		private static PelvazoCalculatedMember GetCurrentMembersResource() {
			return (PelvazoCalculatedMember) SystemResourceService.Static.GetSystemResourceForRead( Pelvazo.Query.SystemResources.CurrentMembersCalculated ).Clone();
		}
	}
}
