/*
 * Builds a printable pivot table for one page rectangle. It turns the rectangle's start and size
 * into start and end bounds for columns and rows, then passes them to RenderedPivotTable.Build
 * with the theme manager and a fixed set of options. Subclasses change the output only through the
 * Options property.
 */
using Pelvazo.Olap.Query;
namespace GarmeFen.Portal.Printing.Resources.CellSets {
	using PivotTableOptions = GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTableOptions;
	using GarmeFen.Portal.Controls.UserControls.ResourceControls;
	using GarmeFen.Resources.CellSets;
	using GarmeFen.Resources.Themes;
	using Pelvazo.Olap.Query;

	public class AnalysisRenderedPivotTableFactory : IRenderedPivotTableFactory {
		private readonly IThemeManager themeManager;
		private readonly PivotTableAppearanceSettings pivotTableAppearance;

		public AnalysisRenderedPivotTableFactory(IThemeManager themeManager, PivotTableAppearanceSettings pivotTableAppearance) {
			this.themeManager = themeManager;
			this.pivotTableAppearance = pivotTableAppearance;
		}

		public RenderedPivotTable Create(ICellSetSnapshot pivotTableSnapshot, IPagingRectangle pageRect, int footnotesOffset, string containerClass) {
			// The snapshot is cast to the concrete CellSetSnapshot, so any other ICellSetSnapshot
			// implementation throws InvalidCastException here. Each end bound is its start plus
			// its size: ColumnsStart 10 with Width 5 gives 15.
			return RenderedPivotTable.Build((CellSetSnapshot) pivotTableSnapshot, themeManager, containerClass, pageRect.ColumnsStart, pageRect.RowsStart, pageRect.ColumnsStart + pageRect.Width, pageRect.RowsStart + pageRect.Height, footnotesOffset, Options);
		}

		/// <summary>
		/// The options are rebuilt on each Create call, so the axis mode comes from DisplayAxes as
		/// it stands at that moment.
		/// </summary>
		protected virtual PivotTableOptions Options => (PivotTableOptions.AnnotationsAsFootnotes | PivotTableOptions.DisableSorting | PivotTableOptions.HideExpandCollapse | PivotTableOptions.DisableLinkAttributes).WithAxisMode(pivotTableAppearance.DisplayAxes);
	}
}
