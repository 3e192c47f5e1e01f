/*
 * Code-behind that adapts the generic cell set view for drill-through. Initialisation binds the
 * drill-through option provider from the state pocket and hands the controller a lookup delegate.
 * On first load only, it fixes the embedded pivot table's options, modules and styling.
 * Placeholder setup either builds new helpers and registers the filters, measure group and column
 * placeholders with query design, or rebuilds the helpers from their state pockets. Both paths
 * finish by giving each helper the resource's connection.
 */
using System;
using System.Web.UI.HtmlControls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.DrillThroughCellSets;
using GarmeFen.Portal.Helpers;
using GarmeFen.Resources.CellSets;
using Pelvazo.UI.OptionItems;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls {
  public class DrillThroughCellSetView : CellSetView<DrillThroughCellSet> {
    protected HtmlGenericControl topPlaceholdersOuter;

    protected DesignPlaceholderBin queryPlaceholderBin;
    protected QueryPlaceholder measureGroupPlaceholder;

    protected PelvazoUpdatePanel chartPanel, pivotTablePanel, noViewsPanel;

    protected override IOptionProvider OptionProvider => MyOptionProvider;

    /// <summary>
    /// Resolved through the service on every access, keyed by the state pocket key; nothing is
    /// cached on the view.
    /// </summary>
    private DrillThroughViewOptionProvider MyOptionProvider => OptionProviderService.FromStatePocketKey<DrillThroughViewOptionProvider>(StatePocket.StatePocketKey);

    protected override void OnInitSafe(EventArgs e) {
      // Render the top placeholders only when the query design panel is not in use.
      topPlaceholdersOuter.Visible = !Profile.Options.IsUsingQueryDesignPanel();

      base.OnInitSafe(e);

      MyOptionProvider.Bind(this);
      // The method group is passed as a delegate, so the controller can later resolve a provider
      // by key using the same lookup as MyOptionProvider.
      Controller.OptionProviderGetter = OptionProviderService.FromStatePocketKey<DrillThroughViewOptionProvider>;

      // Only want the rows
      pivotTableView.OptionProvider.RibbonOptions = PivotTableRibbonOptions.Minimal;

      // These settings are assigned only on first load; later requests do not reassign them here.
      if (FirstTimeLoaded) {
        // NumberedRows is needed for drillthrough scenario to set the first column for row headers
        pivotTableView.PivotTableOptions = PivotTableOptions.NumberedRows |
                                           PivotTableOptions.ShowSelectors |
                                           PivotTableOptions.DisableMemberHiding |
                                           PivotTableOptions.HideExpandCollapse |
                                           PivotTableOptions.DrillThroughStyles |
                                           PivotTableOptions.DisableSignFlipping |
                                           PivotTableOptions.ShowAdjustmentIndicators;

        // Remove Selection option
        pivotTableView.EnabledModules &= ~PivotTableModules.Selection;

        // Design components are hidden whenever the design placeholders are not visible.
        pivotTableView.HideDesignComponents = !ControlElementStates.DesignPlaceholdersVisible;

        pivotTableView.StyleComponentHelper = new PivotTables.DrillThroughPivotTableStyleComponentHelper();
      }
    }

    protected override void InitializePlaceholderHelpers() {
      base.InitializePlaceholderHelpers();

      // A new helper is built only when both conditions hold. On a first load where the base
      // already set a helper, the else branch runs instead and replaces that helper.
      if (FirstTimeLoaded && PlaceholderHelper == null) {
        var helper = new DrillThroughAnalysisQueryPlaceholderHelper(ResourceInstance, StatePocket,
                                                                    TemplateInstanceStack.Controller);

        // The returned query placeholders are kept so they can be registered with query design
        // below.
        var measureGroupQueryPlaceholder = helper.AddMeasureGroupQueryPlaceholder(measureGroupPlaceholder);

        var columnQueryPlaceholder = helper.AddColumnsQueryPlaceholder(axis0Placeholder);

        PlaceholderHelper = helper;

        // The filters helper works from the controller's separate filters state pocket, not the
        // view's own state pocket.
        FiltersPlaceholderHelper = new DrillThroughFiltersPlaceholderHelper(ResourceInstance,
                                                                            Controller.FiltersStatePocket,
                                                                            ResourceInstance.Connection,
                                                                            TemplateInstanceStack.Controller,
                                                                            ResourceInstance.PlaceholderSizes);
        var filterQueryPlaceholder = FiltersPlaceholderHelper.AddFilterQueryPlaceholder(filtersPlaceholder);

        // The calls chain, registering filters, then measure group, then columns; the last two
        // also carry descriptions.
        CellSetViewState.QueryDesign
                        .AddPlaceholder(FiltersPlaceholderHelper, filterQueryPlaceholder, ResourceControlText.Label_Filters)
                        .AddPlaceholder(PlaceholderHelper, measureGroupQueryPlaceholder, DrillThroughCellSetText.Label_MeasureGroup, DrillThroughCellSetText.Description_MeasureGroup)
                        .AddPlaceholder(PlaceholderHelper, columnQueryPlaceholder, ResourceControlText.Label_Columns, DrillThroughCellSetText.Description_Columns);
      }
      else {
        // Rebuilt from state alone and reattached to the existing placeholder controls, in the
        // same measure group then columns pairing as the first-load path.
        PlaceholderHelper = new DrillThroughAnalysisQueryPlaceholderHelper(StatePocket);
        PlaceholderHelper.UpdateQueryPlaceholders(new[] { measureGroupPlaceholder, axis0Placeholder });

        FiltersPlaceholderHelper = new DrillThroughFiltersPlaceholderHelper(Controller.FiltersStatePocket);
        FiltersPlaceholderHelper.UpdateQueryPlaceholders(new[] { filtersPlaceholder });
        // The resource's saved filters are reapplied with its connection, because this helper is
        // not given the resource in its constructor.
        FiltersPlaceholderHelper.SetFilter(ResourceInstance.Filters, ResourceInstance.Connection);
      }

      // The connection is assigned after both branches because the rebuilt helpers are not given
      // it when constructed.
      PlaceholderHelper.Connection = ResourceInstance.Connection;
      FiltersPlaceholderHelper.Connection = ResourceInstance.Connection;
    }

  }
}
