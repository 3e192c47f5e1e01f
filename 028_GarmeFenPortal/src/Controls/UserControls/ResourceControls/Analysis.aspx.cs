/*
 * Specializes the generic cell-set control for analysis resources. During init it binds the
 * pocket-keyed analysis option provider to this control and gives the controller the same lookup.
 * Before rendering it turns on the full pivot table ribbon when the resource shows a pivot table.
 */
using System;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets;
using GarmeFen.Resources.CellSets;
using System.Web.UI.WebControls;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.QueryParameters.SimpleParameters;
using GarmeFen.Portal.Controls.SimpleSlicers;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    public class AnalysisInteractive : CellSetInteractive<Analysis>
    {
        #region SubControls
        protected PlaceHolder conditionalFormatting3DViewPlaceholder;
        #endregion

        protected override void OnInitSafe(EventArgs e)
        {
            base.OnInitSafe(e);

            MyOptionProvider.Bind(this);
            // The method group itself is assigned, so the controller looks the provider up by key
            // when it needs one instead of keeping an instance.
            Controller.OptionProviderGetter = OptionProviderService.FromStatePocketKey<AnalysisViewOptionProvider>;
        }

        protected override void OnPreRenderSafe(EventArgs e)
        {
            base.OnPreRenderSafe(e);

            // Runs after the base pre-render, so the ribbon setting is applied last and only while
            // the pivot table is displayed.
            if (ResourceInstance.DisplayPivotTable) 
            {
                this.pivotTableView.OptionProvider.RibbonOptions = PivotTableRibbonOptions.All;
            }
        }

        protected override Pelvazo.UI.OptionItems.IOptionProvider OptionProvider
        {
            get { return MyOptionProvider; }
        }

        protected AnalysisViewOptionProvider MyOptionProvider
        {
            get { return OptionProviderService.FromStatePocketKey<AnalysisViewOptionProvider>(StatePocket.StatePocketKey); }
        }

    }
}
