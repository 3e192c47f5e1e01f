/*
 * Undoable command that sets the chart's SelectedData either to the client selections, converted
 * against the current cell set snapshot, or to an empty ChartSelections. Revert does not use a
 * saved value. It rebuilds the selections with UseSelectData inverted, so undoing true gives empty
 * selections and undoing false gives the converted ones.
 */
using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Charts;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Commands;
using static Pelvazo.Utilities.SafeUtils;
using Pelvazo.Utilities;

namespace GarmeFen.Presentation.Charts.Commands
{
	public class SelectDataCommand : ICommand
	{
		private readonly ChartAppearanceSettings _appearance;
		private readonly ICellSetSnapshotProvider _snapshotProvider;
		private IDataSelections? _dataSelections;

		public SelectDataCommand(ChartAppearanceSettings appearance, ICellSetSnapshotProvider snapshotProvider)
		{
			_appearance = appearance;
			_snapshotProvider = snapshotProvider;
		}

		public ClientSelections Selections
		{
			get; 
			set; 
		}

		public bool UseSelectData
		{
			get; 
			set; 
		}

		public void Execute()
		{
			_appearance.SelectedData = GetChartSelections(UseSelectData); 
		}

		public void Revert()
		{
			_appearance.SelectedData = GetChartSelections(!UseSelectData);
		}

		private ChartSelections GetChartSelections(bool useSelectData)
		{
			// If no selections could be produced, the shared empty instance is used so the
			// conversion still receives a value.
			var dataSelections = DataSelections ?? Resources.CellSets.DataSelections.Empty;
			// An empty ChartSelections results when there is no snapshot or when the flag is
			// false.
			return Snapshot != null && useSelectData ? ChartSelections.FromDataSelections(dataSelections, Snapshot.MajorAxis) : new ChartSelections();
		}

		/// <summary>
		/// Converted on first access and cached, so later changes to Selections are not picked up.
		/// A null result is not cached, and the conversion runs again on the next access.
		/// </summary>
		private IDataSelections? DataSelections => _dataSelections ?? (_dataSelections = Snapshot.Safe(Selections.ToDataSelections));

		/// <summary>
		/// The provider is asked again on every access, so the snapshot may differ between Execute
		/// and Revert, and it may be null.
		/// </summary>
		[CanBeNull]
		private ICellSetSnapshot? Snapshot => _snapshotProvider.GetSnapshot();
	}
}
