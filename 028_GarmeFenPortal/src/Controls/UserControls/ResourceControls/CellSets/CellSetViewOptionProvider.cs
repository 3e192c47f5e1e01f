/*
 * Base option provider for interactive views of any CellSetResource type. It maps option item
 * types to postback handlers on a CellSetView and maps client-side events to option types. The
 * option item list, the summary menus and the visual-summary flag come from a resource-level
 * CellSetOptionProvider that the derived class builds. That provider is built anew on every access
 * and stamped with print design mode and the current user's permissions, so each call sees current
 * state. The controller and the context provider are both looked up by the control's state pocket
 * key.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.OptionItemTypes.Data.ColumnSummaries;
using GarmeFen.Portal.OptionItemTypes.Debug;
using GarmeFen.Portal.OptionItemTypes.View;
using GarmeFen.Portal.OptionItemTypes.PelvazoAI;
using GarmeFen.Resources.CellSets;
using Pelvazo.Collections;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core;
using GarmeFen.Portal.OptionItemTypes.ContextMenu;
using GarmeFen.Portal.OptionItemTypes.Data;
using GarmeFen.Portal.OptionItemTypes.Design.PrintDesign;
using GarmeFen.Portal.OptionItemTypes.Home;
using GarmeFen.Portal.OptionItemTypes.Home.ExportTypes;
using GarmeFen.Portal.Modules;
using Pelvazo.XpressionGrid;
using AggregatePosition = Pelvazo.XpressionGrid.AggregatePosition;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets
{
    /// <summary>
    /// The class declares no fields of its own. Controller and ResourceOptionProvider are computed
    /// on each read.
    /// </summary>
    [Serializable]
    public abstract class CellSetViewOptionProvider<T> : ControlOptionProvider<CellSetInteractive<T>>, ICellSetViewOptionProvider
        where T : CellSetResource, new()
    {
        /// <summary>
        /// Must return a non-null provider, because ResourceOptionProvider sets properties on it
        /// straight away. Implementations need not set the permission flags; the caller overwrites
        /// them.
        /// </summary>
        protected abstract CellSetOptionProvider CreateResourceOptionProvider();

        protected override IEnumerable<PelvazoOptionItemMapping> GetPostbackActions(CellSetInteractive<T> control)
        {
            // Only CellSetView controls get these toggles. Any other CellSetInteractive yields no
            // mappings at this level.
            var viewControl = control as CellSetView<T>;
            if (viewControl != null)
            {
                yield return new PelvazoOptionItemMapping(typeof(AlwaysAvailable), viewControl.ToggleMarkAlwaysAvailable_Action);
                yield return new PelvazoOptionItemMapping(typeof(Chart), viewControl.ToggleChart_Action);
                yield return new PelvazoOptionItemMapping(typeof(Table), viewControl.TogglePivotTableView_Action);
                yield return new PelvazoOptionItemMapping(typeof(PortalDesign), viewControl.TogglePortalDesign_Action);
                yield return new PelvazoOptionItemMapping(typeof(ShowSlicersInline), viewControl.ToggleShowSlicersInline_Action);
                yield return new PelvazoOptionItemMapping(typeof(DefaultDetailReportDrillThrough), viewControl.ToggleDefaultDetailReportDrillThrough_Action);
                // Opening and closing the page break preview both go to the same toggle handler.
                yield return new PelvazoOptionItemMapping(typeof(OptionItemTypes.View.PageBreakPreview), viewControl.TogglePageBreakPreview_Action);
                yield return new PelvazoOptionItemMapping(typeof(ClosePageBreakPreview), viewControl.TogglePageBreakPreview_Action);
                yield return new PelvazoOptionItemMapping(typeof(ViewMdx), viewControl.DebugViewMdx);
            }
        }

        protected override IEnumerable<PelvazoOptionItemMapping> GetControllerActions()
        {
            // No controller-level actions are supplied; every action here is bound to a control
            // instance.
            return Array.Empty<PelvazoOptionItemMapping>();
        }

        public override IEnumerable<ClientEventMapping> GetClientEventMappings(Control control)
        {
            // Appends entries to the base mappings. Several entries share a client event name
            // (drillUpDown, contextDrillUpDown, changeAggregatePosition, export) and differ only
            // in the argument object sent with it; for example, drillDown false maps to DrillUp
            // and true to DrillDown. The export icon URLs are resolved on each call.
            // onToggleSummary covers ten option types: five column summaries and five row
            // summaries.
            return base.GetClientEventMappings(control).Append(
                new ClientEventMapping(control, "onMaxRowsChanged", typeof(MaxResults)),
                new ClientEventMapping(control, "clearColumns", typeof(ClearColumns)),
                new ClientEventMapping(control, "drillUpDown", new { drillDown = false }, typeof(OptionItemTypes.Data.DrillUp)),
                new ClientEventMapping(control, "drillUpDown", new { drillDown = true }, typeof(OptionItemTypes.Data.DrillDown)),
                new ClientEventMapping(control, "contextDrillUpDown", new { drillDown = false }, typeof(ContextDrillUp)),
                new ClientEventMapping(control, "contextDrillUpDown", new { drillDown = true }, typeof(ContextDrillDown)),
                new ClientEventMapping(control, "onCleanViewQuery", typeof(CleanViewQuery)),
                new ClientEventMapping(control, "removeSignFlipping", typeof(RemoveSignFlipping)),
                new ClientEventMapping(control, "changeAggregatePosition", new { position = 1 }, typeof(AggregateFirst)),
                new ClientEventMapping(control, "changeAggregatePosition", new { position = 2 }, typeof(AggregateLast)),
                new ClientEventMapping(control, "changeAggregatePosition", new { position = AggregatePosition.Default }, typeof(OptionItemTypes.Data.AggregatePositions.Default)),
                new ClientEventMapping(control, "changeAggregatePosition", new { position = AggregatePosition.First }, typeof(OptionItemTypes.Data.AggregatePositions.AggregateFirst)),
                new ClientEventMapping(control, "changeAggregatePosition", new { position = AggregatePosition.Last }, typeof(OptionItemTypes.Data.AggregatePositions.AggregateLast)),
                new ClientEventMapping(control, "export", typeof(Export)),
                new ClientEventMapping(control, "export", new { showIcon = true, iconUrl = ContentUrlResolver.Instance.Create(ExportTypeDefinition.Pdf.IconPath) }, typeof(Pdf)),
                new ClientEventMapping(control, "export", new { showIcon = true, iconUrl = ContentUrlResolver.Instance.Create(ExportTypeDefinition.Excel.IconPath) }, typeof(OpenXml)),
                new ClientEventMapping(control, "export", new { showIcon = true, iconUrl = ContentUrlResolver.Instance.Create(ExportTypeDefinition.Csv.IconPath) }, typeof(Csv)),
                new ClientEventMapping(control, "export", new { showIcon = true, iconUrl = ContentUrlResolver.Instance.Create(ExportTypeDefinition.ChartImage.IconPath) }, typeof(ChartImage)),
                new ClientEventMapping(control, "onToggleDesignControlsClick", typeof(DesignControls)),
                new ClientEventMapping(control, "togglePlaceholderFromRibbon", new { placeholder = "cellCalculations" }, typeof(CellCalculations)),
                new ClientEventMapping(control, "onCreateDrillthrough", typeof(DrillThrough)),
                new ClientEventMapping(control, "onContextCreateDrillthrough", typeof(ContextDrillThrough)),
                new ClientEventMapping(control, "onToggleSummary", typeof(Average), typeof(Maximum), typeof(Minimum), typeof(Total), typeof(Subtotal), typeof(OptionItemTypes.Data.RowSummaries.Average), typeof(OptionItemTypes.Data.RowSummaries.Maximum), typeof(OptionItemTypes.Data.RowSummaries.Minimum), typeof(OptionItemTypes.Data.RowSummaries.Total), typeof(OptionItemTypes.Data.RowSummaries.Subtotal)),
                new ClientEventMapping(control, "memberAction", typeof(MemberAction)),
                new ClientEventMapping(control, "updateAIDescription", typeof(UpdateDescription))
           );
        }

        protected override IEnumerable<PelvazoOptionItemBase> GetItems()
        {
            // Builds a fresh resource provider with current permissions and returns its items.
            return ResourceOptionProvider.GetItems();
        }

        /// <summary>
        /// Not cached. Each read calls CreateResourceOptionProvider and runs four security checks,
        /// so every member that uses this property pays that cost again.
        /// </summary>
        private CellSetOptionProvider ResourceOptionProvider
        {
            get
            {
                var optionProvider = CreateResourceOptionProvider();
                // Print design mode is copied from the controller at the moment of access.
                optionProvider.IsInPrintDesignMode = Controller.IsInPrintDesignMode;
                optionProvider.CanEdit = SecurityService.CanDesignType(Controller.ResourceInstance, User.CurrentUser);
                // Reporting options depend on the organization-level design View permission, not
                // on the resource itself.
                optionProvider.CanViewReportingOptions = SecurityService.CanPerform(Controller.ResourceInstance.Organization, ResourceDesignPermissionAction.View, User.CurrentUser);
                optionProvider.CanDistribute = SecurityService.CanDistribute(Controller.ResourceInstance, User.CurrentUser);
                // Spreadsheet distribution is governed by the organization's workbook export
                // permission, which is separate from the resource-level CanDistribute check above.
                optionProvider.CanDistributeSpreadsheets = SecurityService.CanPerform(Controller.ResourceInstance.Organization, OrganizationPermissionAction.ViewDownloadExportWorkbook, User.CurrentUser);
                return optionProvider;
            }
        }

        protected CellSetController Controller
        {
            // Looks up the controller registered under this state pocket key and casts it. A
            // controller of any other type makes the cast throw InvalidCastException.
            get { return (CellSetController)GarmeFen.Portal.Controls.Controller.FromStatePocketKey(ControlStatePocket.StatePocketKey); }
        }

        public IEnumerable<PelvazoOptionItemBase> GetContextItems(CellSetSelectionContext context)
        {
            CellSetContextOptionProvider contextOptionProvider = null;
            // The provider is captured by the callback. The next line relies on the callback
            // having set it.
            FakeInjection.ForStatePocket(ControlStatePocket.StatePocketKey).With<CellSetContextOptionProvider>(cellSetContextOptionProvider => contextOptionProvider = cellSetContextOptionProvider);

            return contextOptionProvider.ContextItems(context);
        }

        public bool VisualColumnSummaries
        {
            // Each read builds a new resource provider just to read this flag.
            get { return ResourceOptionProvider.VisualColumnSummaries; }
        }

        public IEnumerable<PelvazoOptionItemBase> SummaryMenus()
        {
            // Also builds a new resource provider, so the menus reflect the current permissions
            // and print design mode.
            return ResourceOptionProvider.SummaryMenus();
        }
    }
}
