/*
 * Generic base for cell-set resource controls that host a chart view, a pivot table view, a filter
 * pane and a fallback panel shown when neither view is visible. During init it pulls the view
 * state, query-permission service and client message sender from the state pocket's injection, and
 * sets up slicers and parameters on the filter pane. It also hands both views the pocket key and
 * registers the controller type in the pocket. While rendering, it applies the resource's display
 * flags, toggles the fallback panel and may notify the page about how the cube was processed. The
 * client script descriptor carries view ids, sizes, flags, ribbon option ids and the cube-query
 * permission, and the companion static class gathers the style sheets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using GarmeFen.Core;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.SimpleSlicers;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.StyleSheets;
using GarmeFen.Portal.Modules;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.Slicers;
using Pelvazo.Query;
using GarmeFen.Portal.Controls.QueryParameters.SimpleParameters;
using Pelvazo.Query.Connections;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    public abstract class CellSetInteractive<T> : InteractiveResourceControl<T>, IScaleable, IRefreshableView
        where T : CellSetResource, new()
    {
        private CellSetController _controller;
        protected Charts.ChartView chartView;
        protected PivotTableInteractive pivotTableView;
        protected System.Web.UI.WebControls.Panel noViewsView;
        protected System.Web.UI.WebControls.Literal noViewsLabel;
        protected QueryParameterContainer filterPane;
        /// <summary>
        /// _viewState, _canQueryService and _clientMessageSender are assigned only in OnInitSafe,
        /// and ScriptControlDescriptor reads two of them, so init must run before the descriptor is
        /// built.
        /// </summary>
        private ICellSetViewState _viewState;
        private ICanQueryService _canQueryService;
        private IClientMessageSender _clientMessageSender;

        #region Controls

        /// <summary>
        /// Created on first access from this control's pocket key and cached in _controller, so all
        /// uses within one control instance share one controller.
        /// </summary>
        protected CellSetController Controller
        {
            get { return _controller ?? (_controller = new CellSetController(StatePocketKey)); }
        }

        #endregion

        protected override void OnInitSafe(EventArgs e)
        {
            base.OnInitSafe(e);

            // The injection resolves the three services for this state pocket and hands them to
            // the callback, which copies them into fields for later page events.
            FakeInjection.ForStatePocket(StatePocketKey).With(
                (ICellSetViewState viewState, ICanQueryService canQueryService, IClientMessageSender clientMessageSender) =>
                {
                    _viewState = viewState;
                    _canQueryService = canQueryService;
                    _clientMessageSender = clientMessageSender;
                });

            // The slicer setup receives a one-element array that holds the resource's own slicers.
            SimpleSlicerController.SetupSlicer(this, filterPane.SimpleSlicer, new[] {ResourceInstance.Slicers});
            SimpleParameterController.SetupParameters(this, filterPane.SimpleParameterView);

            // Both views are given this control's pocket key, so they look up their controller
            // state under the same key as this control.
            chartView.ControllerStatePocketKey = StatePocketKey;
            pivotTableView.ControllerStatePocketKey = StatePocketKey;
            // The view's option provider finds this pocket's controller through the pocket (Controller.FromStatePocketKey).
            GarmeFen.Portal.Controls.Controller.RegisterInStatePocket(StatePocket, typeof(CellSetController));

            // The pivot table's content block id is the style sheet factory's class restriction
            // for this pocket key.
            pivotTableView.ContentBlockId = StatePocketResourceContentStyleSheetFactory.ClassRestriction(StatePocketKey);
        }

        protected override void OnLoadWhenRenderingSafe(EventArgs e)
        {
            base.OnLoadWhenRenderingSafe(e);
            // Visibility is reapplied from the resource flags on each rendering load, and it must
            // be set before ShowHideNoViewsPanel, which reads it.
            chartView.Visible = ResourceInstance.DisplayChart;
            pivotTableView.Visible = ResourceInstance.DisplayPivotTable;
            ShowHideNoViewsPanel();

            NotifyIfCubeProcessedWithUnhealthyWarehouse();
        }

        private void NotifyIfCubeProcessedWithUnhealthyWarehouse()
        {
            // The check returns false when there is no connection info, when the factory yields
            // null, or when an OlapException is thrown. In those cases the notification is skipped
            // instead of failing the load.
            if (WasProcessedWithUnhealthyWarehouseSafe())
            {
                // The message is formatted with the cube name and sent to the current page with
                // AllowDuplicates switched off.
                _clientMessageSender.SendEventToPage(
                    new Pelvazo.Web.Core.PageKey(PageKey.Current),
                    new NotificationEvent
                    {
                        Message = string.Format(
                            CellSetText.Message_CubeProcessedWithWarnings, 
                            CubeConnectionInfo().CubeName),
                        AllowDuplicates = false
                    });
            }
        }

        private bool WasProcessedWithUnhealthyWarehouseSafe()
        {
            try
            {
                ICubeConnectionInfo cubeConnectionInfo = CubeConnectionInfo();
                if (cubeConnectionInfo == null)
                    return false;
                // If the factory returns null, the ?. operator gives null and ?? turns it into
                // false; otherwise the manager's own answer is returned.
                return AmoDataManagerFactory
                           .CreateAmoDataManager(cubeConnectionInfo)?
                           .ProcessedWithUnhealthyWarehouse() 
                       ?? false;
            }
            catch (OlapException)
            {
                return false;
            }
        }

        protected void ShowHideNoViewsPanel()
        {
            // Example: with the chart and the pivot table both hidden, noViews is true and the
            // panel is shown; if either view is visible, the panel is hidden. The property is
            // written only when the value changes.
            var noViews = !chartView.Visible && !pivotTableView.Visible;
            if (noViews != noViewsView.Visible)
                noViewsView.Visible = noViews;
        }

        protected override void OnPreRenderWhenRenderingSafe(EventArgs e)
        {
            base.OnPreRenderWhenRenderingSafe(e);
            noViewsLabel.Text = CellSetText.Label_NoViews;
        }

        internal override void OnSaveCompleted()
        {
            base.OnSaveCompleted();
            // After a save, the pivot table's option provider is marked dirty on top of the base
            // save handling.
            pivotTableView.Controller.PivotTableViewOptionProvider.MarkAsDirty();
        }

        /// <summary>
        /// Does nothing for cell-set controls.
        /// </summary>
        internal override void PopulateControlValues()
        {
        }

        public override IEnumerable<string> ResourceStyleSheets
        {
            get { return CellSetInteractive.StyleSheets; }
        }

        public override bool CanViewReportingOptions
        {
            get
            {
                // True only when the current user may open the resource design in the resource's
                // organization and the SimplePivotView switch is off; if either condition fails,
                // the result is false.
                return
                    SecurityService.CanPerform(ResourceInstance.Organization, ResourceDesignPermissionAction.Open,
                                               User.CurrentUser) && !PortalSwitch.SimplePivotView.Enabled;
            }
        }

        /// <summary>
        /// Refreshes the resource's content first and then requests an update of this control.
        /// </summary>
        public void RefreshDataContent()
        {
            ResourceInstance.RefreshResourceContent();
            this.RequestUpdate();
        }

        protected override ExtractableScriptControlDescriptor ScriptControlDescriptor
        {
            get
            {
                // The descriptor names the client-side class and this control's client id; each
                // property below becomes a property of that client object.
                var descriptor = new ExtractableScriptControlDescriptor(
                    "GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSetView", ClientID);
                descriptor.AddProperty("ChartViewId", chartView.ClientID);
                descriptor.AddProperty("PivotTableViewId", pivotTableView.ClientID);
                descriptor.AddProperty("AggregatePosition", ResourceInstance.AggregatePosition);
                // Always false for this interactive control.
                descriptor.AddProperty("DesignMode", false);
                descriptor.AddProperty("Width", Width);
                descriptor.AddProperty("Height", Height);
                descriptor.AddProperty("DisplayPivotTable", ResourceInstance.DisplayPivotTable);
                descriptor.AddProperty("DisplayChart", ResourceInstance.DisplayChart);
                descriptor.AddProperty("FirstTimeLoaded", FirstTimeLoaded);
                // Each ribbon entry maps a client key to the id of an option item type, and the
                // whole object is serialized to JSON.
                descriptor.AddScriptProperty("RibbonItems",
                    new
                    {
                        Export = PelvazoOptionItemBase.OptionId<OptionItemTypes.Home.Export>(),
                        AggregateFirst = PelvazoOptionItemBase.OptionId<OptionItemTypes.Data.AggregateFirst>(),
                        AggregateLast = PelvazoOptionItemBase.OptionId<OptionItemTypes.Data.AggregateLast>(),
                        CellCalculations = PelvazoOptionItemBase.OptionId<OptionItemTypes.View.CellCalculations>(),
                        ToggleDesignControls = PelvazoOptionItemBase.OptionId<OptionItemTypes.Data.ToggleDesignControls>(),
                        DesignControls = PelvazoOptionItemBase.OptionId<OptionItemTypes.View.DesignControls>(),
                        DrillThrough = PelvazoOptionItemBase.OptionId<OptionItemTypes.Data.DrillThrough>()
                    }.LegacyToJson());
                // The permission is computed from the connection of the injected view state's
                // resource, not from ResourceInstance.
                descriptor.AddProperty("CanQueryCube", _canQueryService.CanQuery(_viewState.ResourceInstance.Connection));
                // Starts the client with an empty JSON array of query actions.
                descriptor.AddScriptProperty("InitialQueryActions", "[]");

                return descriptor;
            }
        }

        /// <summary>
        /// Height and Width are nullable and are passed to the client descriptor as they are.
        /// </summary>
        public double? Height { get; set; }

        public double? Width { get; set; }

        public bool? MaintainAspectRatio { get; set; }
    }

    /// <summary>
    /// Non-generic companion to the generic class, so the style sheet list can be used without a
    /// type argument.
    /// </summary>
    public static class CellSetInteractive
    {
        public static IEnumerable<string> StyleSheets
        {
            get
            {
                // Starts from an empty sequence and appends the slicer, pivot table and chart
                // style sheets, in that order.
                return Enumerable.Empty<string>()
                    .Concat(WebFormSimpleSlicer.ResourceStyleSheets)
                    .Concat(PivotTableInteractive.ResourceStyleSheets)
                    .Concat(Charts.ChartView.ResourceStyleSheets);
            }
        }
    }
}
