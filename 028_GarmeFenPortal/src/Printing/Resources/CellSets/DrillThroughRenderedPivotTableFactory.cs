/*
 * Drill-through variant of the analysis pivot-table factory that adds numbered rows and
 * drill-through styles to the base options. HideExpandCollapse is already in the base options, so
 * naming it again has no further effect.
 */
namespace GarmeFen.Portal.Printing.Resources.CellSets {
	using PivotTableOptions = GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTableOptions;
	using GarmeFen.Portal.Controls.UserControls.ResourceControls;
	using GarmeFen.Resources.CellSets;
	using GarmeFen.Resources.Themes;

	public class DrillThroughRenderedPivotTableFactory : AnalysisRenderedPivotTableFactory {
		public DrillThroughRenderedPivotTableFactory(IThemeManager themeManager, PivotTableAppearanceSettings pivotTableAppearance) : base(themeManager, pivotTableAppearance) {}

		protected override PivotTableOptions Options => base.Options | PivotTableOptions.NumberedRows | PivotTableOptions.DrillThroughStyles | PivotTableOptions.HideExpandCollapse;
	}
}
