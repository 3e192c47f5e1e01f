/*
 * Configures the pivot view for drill-through cell sets with a minimal ribbon, drill-down switched
 * off and first-load row and style options. It binds the drill-through option provider and uses it
 * as this view's provider.
 */
using System;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.DrillThroughCellSets;
using GarmeFen.Resources.CellSets;
using Pelvazo.UI.OptionItems;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls;

public class DrillThroughCellSetInteractive : CellSetInteractive<DrillThroughCellSet>
{
    protected override void OnInitSafe(EventArgs e)
    {
        base.OnInitSafe(e);
        pivotTableView.OptionProvider.RibbonOptions = PivotTableRibbonOptions.Minimal;
        // Clears only the drill-down flag (no drilling from a drill-through table), leaving other enabled modules as they are.
        pivotTableView.EnabledModules &= ~PivotTableModules.DrillDown;
        if(FirstTimeLoaded)
        {
            // Applied only on first load, so later loads keep whatever options the table holds by
            // then.
            pivotTableView.PivotTableOptions = PivotTableOptions.NumberedRows | PivotTableOptions.HideExpandCollapse | PivotTableOptions.DrillThroughStyles;
        }
        MyOptionProvider.Bind(this);
        // The controller resolves the same provider type by state pocket key that MyOptionProvider
        // uses.
        Controller.OptionProviderGetter = OptionProviderService.FromStatePocketKey<DrillThroughViewOptionProvider>;
    }

    protected override IOptionProvider OptionProvider => MyOptionProvider;

    /// <summary>
    /// Resolved from the state pocket on each access rather than cached in a field.
    /// </summary>
    DrillThroughViewOptionProvider MyOptionProvider => OptionProviderService.FromStatePocketKey<DrillThroughViewOptionProvider>(StatePocket.StatePocketKey);
}
