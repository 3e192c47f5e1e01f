/*
 * Builds the design-mode control for a cell-set resource and handles its ribbon toggles for chart,
 * pivot table, print design and related flags. It ties the slicer, filter, axis and shapes
 * placeholders to fixed GUIDs and builds helpers that link the slicer placeholder to the slicer
 * query. Init assigns the GUIDs before InitializePlaceholderHelpers reads them, and the
 * full-render load decides which placeholders start visible. ScriptControlDescriptor then sends
 * that list, the state pocket keys, print settings, queued query-diagnosis actions and ribbon
 * option ids to the client. Toggle handlers change a resource or controller flag, then mark the
 * resource unsaved, request an update, or both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security.AntiXss;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets;
using Pelvazo.Collections;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.ViewStates;
using GarmeFen.Presentation;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Charts;
using Pelvazo.JsonSerialization;
using Pelvazo.Utilities;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Security;
using Pelvazo.UI.OptionItems;
using GarmeFen.Portal.Controllers;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core;
using PelvazoCellSetOptionProvider = GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets.CellSetOptionProvider;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls;

public abstract partial class CellSetView<T> : CellSetInteractive<T>, IExpressionTemplateEditor, IHasPlaceholders where T : CellSetResource, new()
{
    /// <summary>
    /// Injected in the constructor. Its options decide whether the query design panel is used, and
    /// IsUsingNewUI decides whether placeholders may be toggled.
    /// </summary>
    protected IOrganizationScopedProfile Profile
    {
        get; private set;
    }

    protected CellSetView()
    {
        // The lambda receives the tab builder and profile and stores them; BindShapesPlaceholder
        // and every Profile.Options read rely on these values.
        FakeInjection.Construct.With((ResourcePlaceholderTabBuilder tabBuilder, IOrganizationScopedProfile profile) =>
        {
            _tabBuilder = tabBuilder;
            Profile = profile;
        });
    }

    protected override void OnInitSafe(EventArgs e)
    {
        base.OnInitSafe(e);
        // These GUIDs must be set before InitializePlaceholderHelpers at the end, because
        // BindShapesPlaceholder passes shapesPlaceholder.PlaceholderGuid to every tab it creates.
        // The shapes placeholder also gets its service adapter and click handler by type name and
        // shares this view's state pocket key.
        slicersPlaceholder.PlaceholderGuid = CellSetView.SlicerPlaceholderGuid;
        filtersPlaceholder.PlaceholderGuid = CellSetView.FiltersPlaceholderGuid;
        axis0Placeholder.PlaceholderGuid = CellSetView.Axis0PlaceholderGuid;
        shapesPlaceholder.PlaceholderGuid = CellSetView.ShapesPlaceholderGuid;
        shapesPlaceholder.WebServiceTypeName = "GarmeFen.Portal.ShapesPlaceholderServiceAdapter";
        shapesPlaceholder.ClickHandlerTypeName = "GarmeFen.Portal.ShapesPlaceholderClickHandler";
        shapesPlaceholder.StatePocketKey = StatePocketKey;
        shapesImage.Attributes["Src"] = ContentUrlResolver.Create(PortalContent.Images_Charts_ShapePlaceholder_svg);
        // On first load only, design placeholders start visible when no axis of the query holds
        // any set. Two axes with empty set lists make None() true; a single set on any axis makes
        // it false. The theme manager is also handed to the stack controller only then.
        if(FirstTimeLoaded)
        {
            ControlElementStates.DesignPlaceholdersVisible = (from a in ResourceInstance.Query.Axes
                                                              from set in a.Sets.Sets
                                                              select set).None();
            TemplateInstanceStackController.ThemeManager = ThemeManager;
        }
        // Read on every init, not just the first, so the stack controller follows the profile's
        // current option on each request.
        TemplateInstanceStackController.UsingQueryDesignPanel = Profile.Options.IsUsingQueryDesignPanel();
        InitializePlaceholderHelpers();
    }

    protected override void OnLoadWhenRenderingSafe(EventArgs e) // Called on full render only
    {
        base.OnLoadWhenRenderingSafe(e);
        // The shapes placeholder starts visible only when a chart is shown and its type is Shapes;
        // its name then goes to the client through InitialVisiblePlaceholders. In any other case
        // its div is hidden with display:none.
        if(ResourceInstance.DisplayChart && ResourceInstance.ChartAppearance.ChartType == ChartType.Shapes)
        {
            InitialVisiblePlaceholders.Add("shapesPlaceholder");
        }
        else
        {
            shapesPlaceholderDiv.Style[HtmlTextWriterStyle.Display] = "none";
        }
    }

    public override void UpdateResource()
    {
        base.UpdateResource();
        // In print design mode, after the base update, the option provider is marked dirty through
        // IfIs with an EventHandlingOptionProvider callback.
        if(Controller.IsInPrintDesignMode)
        {
            OptionProvider.IfIs((EventHandlingOptionProvider t) => t.MarkAsDirty());
        }
    }

    public override NavigationPaneConfig CreateNavigationPaneConfig()
    {
        NavigationPaneConfig navigationPaneConfig = base.CreateNavigationPaneConfig();
        // Measure group names are derived from the resource's connection and query together.
        ActiveMeasureGroupsInfo mg = ActiveMeasureGroupsInfo.Build(ResourceInstance.Connection, ResourceInstance.Query);
        navigationPaneConfig.MeasureGroupNames = mg.MeasureGroupNames;
        // The chained assignment gives both panes the same value, and they are shown only outside
        // print design mode.
        navigationPaneConfig.TemplateExplorerPaneVisible = navigationPaneConfig.CubeExplorerPaneVisible = !Controller.IsInPrintDesignMode;
        return navigationPaneConfig;
    }

    protected virtual void InitializePlaceholderHelpers()
    {
        BindShapesPlaceholder();

        // The full helper, built from the slicer resource, state pocket, connection, stack
        // controller and placeholder sizes, is created only on first load while none exists. Its
        // layers placeholder is registered with the query design state under the stack
        // controller's state pocket key and the slicers label.
        if(FirstTimeLoaded && SlicersPlaceholderHelper == null)
        {
            SlicersPlaceholderHelper = new SlicerQueryPlaceholderHelper(ResourceInstance.SlicerResource, Controller.SlicersStatePocket, ResourceInstance.Connection, TemplateInstanceStack.Controller, ResourceInstance.PlaceholderSizes);
            SetListQueryPlaceholder slicerLayersPlaceholder = SlicersPlaceholderHelper.AddLayersQueryPlaceholder(slicersPlaceholder);
            CellSetViewState.QueryDesign.SetStackControllerStatePocketKey(TemplateInstanceStackController.StatePocket.StatePocketKey)
                                                                               .AddPlaceholder(SlicersPlaceholderHelper, slicerLayersPlaceholder, ResourceControlText.Label_Slicers);
        }
        else
        {
            // Reached on postbacks, or on a repeat call once the helper exists. A lighter helper
            // is rebuilt from the slicers state pocket, refreshes the placeholder and takes the
            // slicers' available set query for the current connection key.
            SlicersPlaceholderHelper = new SlicerQueryPlaceholderHelper(Controller.SlicersStatePocket);
            SlicersPlaceholderHelper.UpdateQueryPlaceholders(slicersPlaceholder);
            SlicersPlaceholderHelper.Query = ResourceInstance.Slicers.GetAvailableSetQuery(ResourceInstance.Connection.Key());
            
        }

        // Set in both branches so the helper follows the current connection, which matters when
        // ConnectionChanged calls this method again.
        SlicersPlaceholderHelper.Connection = ResourceInstance.Connection;

    }

    void BindShapesPlaceholder()
    {
        // Cleared first because this runs on every init and again on ConnectionChanged, then
        // refilled with one tab per shape file mapping, each tagged with the shapes placeholder
        // GUID.
        shapesPlaceholder.Clear();
        var shapeSets = from shapeFileMapping in ResourceInstance.Shapes
                        select this._tabBuilder.CreateTab(shapeFileMapping.Resource, shapesPlaceholder.PlaceholderGuid);
        shapesPlaceholder.AddTabs(shapeSets);
    }

    internal override void ConnectionChanged()
    {
        // After a connection switch the pivot snapshot is cleared and the helpers are rebuilt
        // against the new connection before the update is requested.
        pivotTableView.Controller.ClearSnapshot();
        InitializePlaceholderHelpers();
        this.RequestUpdate();
    }

    public override Type DefaultRibbonTab
    {
        get
        {
            // The Chart tab is the default only when a chart is shown and the pivot table is
            // hidden. A chart with a pivot table, or no chart at all, gives the View tab.
            if(!ResourceInstance.DisplayChart || ResourceInstance.DisplayPivotTable)
            {
                return typeof(OptionItemTypes.Tabs.View);
            }
            return typeof(OptionItemTypes.Tabs.Chart);
        }
    }

    /// <summary>
    /// Hard cast: ResourceViewState must implement ICellSetResourceViewState, or this throws
    /// InvalidCastException.
    /// </summary>
    protected ICellSetResourceViewState CellSetViewState => (ICellSetResourceViewState)ResourceViewState;

    #region Display-Related Option Item Event Handlers

    public void ToggleChart_Action(object sender, OptionItemEventArgs e)
    {
        // The flag and the chart control's visibility are kept in step, and the change is followed
        // by cleared selections, the no-views panel check, an unsaved mark, an update request,
        // dirty options and a pane-collection event.
        ResourceInstance.DisplayChart = e.Item.Checked;
        chartView.Visible = ResourceInstance.DisplayChart;
        this.Controller.ClearAllSelections();
        ShowHideNoViewsPanel();
        ResourceInstance.MarkAsUnsaved();
        this.RequestUpdate();
        OptionProvider.IfIs((EventHandlingOptionProvider t) => t.MarkAsDirty());
        EventManager.Current.InvokePortalPaneCollectionChanged(this);
    }

    public void TogglePivotTableView_Action(object sender, OptionItemEventArgs e)
    {
        // Same sequence as ToggleChart_Action, applied to the pivot table flag and control.
        ResourceInstance.DisplayPivotTable = e.Item.Checked;
        pivotTableView.Visible = ResourceInstance.DisplayPivotTable;
        this.Controller.ClearAllSelections();
        ShowHideNoViewsPanel();
        ResourceInstance.MarkAsUnsaved();
        this.RequestUpdate();
        OptionProvider.IfIs((EventHandlingOptionProvider t) => t.MarkAsDirty());
        EventManager.Current.InvokePortalPaneCollectionChanged(this);
    }

    void DirtySnapshotsAndClearOptions()
    {
        // Marks advertising dirty on the current page's global options and raises the
        // options-changed event. It then pushes a freshly built navigation pane config, whose
        // explorer panes depend on print design mode, and requests an update.
        GlobalOptions.ForPageKey(PageKey.Current).MarkAdvertisingAsDirty();
        EventManager.Current.InvokeGlobalOptionsChanged(this);

        EventManager.Current.InvokeNavigationPaneViewChanged(this, CreateNavigationPaneConfig());
        this.RequestUpdate();
    }

    /// <summary>
    /// Asks the current page's global options to switch the ribbon to the Design tab.
    /// </summary>
    static void EnablePageBreakPreview() => GlobalOptions.ForPageKey(PageKey.Current).RequestRibbonTabChange(typeof(OptionItemTypes.Tabs.Design));

    public void TogglePortalDesign_Action(object sender, OptionItemEventArgs e)
    {
        // Inverted: checking portal design turns print design mode off. For example, Checked true
        // sets IsInPrintDesignMode false, so the Design tab is not requested.
        Controller.IsInPrintDesignMode = !e.Item.Checked;
        if(Controller.IsInPrintDesignMode)
        {
            EnablePageBreakPreview();
        }
        DirtySnapshotsAndClearOptions();
    }

    public void TogglePageBreakPreview_Action(object sender, OptionItemEventArgs e)
    {
        // Unlike the portal design toggle, the checkbox maps straight onto print design mode.
        Controller.IsInPrintDesignMode = e.Item.Checked;
        if(Controller.IsInPrintDesignMode)
        {
            EnablePageBreakPreview();
        }
        DirtySnapshotsAndClearOptions();
    }

    public void ToggleShowSlicersInline_Action(object sender, OptionItemEventArgs e)
    {
        // Only the controller flag changes and the resource is marked unsaved; no update is
        // requested here, nor in the next handler.
        Controller.ShowSlicersInline = e.Item.Checked;
        ResourceInstance.MarkAsUnsaved();
    }

    public void ToggleDefaultDetailReportDrillThrough_Action(object sender, OptionItemEventArgs e)
    {
        Controller.DefaultDetailReportDrillThrough = e.Item.Checked;
        ResourceInstance.MarkAsUnsaved();
    }

    public void ToggleMarkAlwaysAvailable_Action(object sender, OptionItemEventArgs e)
    {
        Controller.AlwaysAvailableToPelvazoAi = e.Item.Checked;
        ResourceInstance.MarkAsUnsaved();
        // After the flag changes, a switch to the Home ribbon tab is also requested.
        EnableConfigureForCopilot();
    }

    static void EnableConfigureForCopilot()
    {
        GlobalOptions.ForPageKey(PageKey.Current).RequestRibbonTabChange(typeof(OptionItemTypes.Tabs.Home));
    }

    public void DebugViewMdx(object sender, OptionItemEventArgs e)
    {
        // The MDX comes from a fresh evaluator and is handed back inside a DebugMdxException, so
        // this handler never returns normally.
        string mdx = ResourceInstance.CreateEvaluator().GetMdx();
        throw new DebugMdxException(mdx);
    }

    #endregion

    /// <summary>
    /// Shortcut to the template instance stack's controller, used by init, the slicer helper and
    /// ExposeFaultyQueryPart.
    /// </summary>
    public TemplateInstanceStackController TemplateInstanceStackController => TemplateInstanceStack.Controller;

    /// <summary>
    /// Resolve a faulty query part to its source.
    /// </summary>
    public void ExposeFaultyQueryPart(QueryPartDiagnosisException diagnosis)
    {
        bool found;
        // Search order matters: slicers first, then filters for the current connection. Only when
        // neither holds a query part with the faulty GUID does the code fall back to the main
        // placeholder helper, without searching it. A GUID found in both is attributed to the
        // slicers.
        if(ResourceInstance.Slicers.GetAvailableSetQuery(ResourceInstance.Connection.Key()).RecurseOnQuery(qp => qp.Guid == diagnosis.FaultyQueryPartId).Any())
        {
            // With the query design panel, the diagnosis becomes actions queued in
            // _initialQueryActions for ScriptControlDescriptor to serialize; otherwise the stack
            // controller exposes the fault directly. The other two branches follow the same
            // pattern.
            if(Profile.Options.IsUsingQueryDesignPanel())
            {
                _initialQueryActions.Actions.AddRange(TemplateInstanceStackController.FetchQueryDiagnosis(SlicersPlaceholderHelper, diagnosis));
            }
            else
            {
                TemplateInstanceStackController.ExposeFaultyQueryPart(diagnosis, SlicersPlaceholderHelper);
            }
        }
        else if(ResourceInstance.Filters.ForConnection(ResourceInstance.Connection).RecurseOnQuery(qp => qp.Guid == diagnosis.FaultyQueryPartId, null, null, null, null, out found).Any())
        {
            if(Profile.Options.IsUsingQueryDesignPanel())
            {
                _initialQueryActions.Actions.AddRange(TemplateInstanceStackController.FetchQueryDiagnosis(FiltersPlaceholderHelper, diagnosis));
            }
            else
            {
                TemplateInstanceStackController.ExposeFaultyQueryPart(diagnosis, FiltersPlaceholderHelper);
            }
        }
        else
        {
            if(Profile.Options.IsUsingQueryDesignPanel())
            {
                _initialQueryActions.Actions.AddRange(TemplateInstanceStackController.FetchQueryDiagnosis(PlaceholderHelper, diagnosis));
            }
            else
            {
                TemplateInstanceStackController.ExposeFaultyQueryPart(diagnosis, PlaceholderHelper);
            }
        }
    }
}

/// <summary>
/// Fixed GUIDs that identify the cell-set placeholders; OnInitSafe assigns the slicer, filter,
/// axis-0 and shapes ones.
/// </summary>
public static class CellSetView
{
    public static readonly Guid CellCalculationsPlaceholderGuid = new Guid("{CE11CA1C-CE11-5E73-B548-C711782182E4}");
    public static readonly Guid ConditionalFormattingPlaceholderGuid = new Guid("{C0D171A1-CE11-5E75-9EB1-CBE85AB7238C}");
    public static readonly Guid FiltersPlaceholderGuid = new Guid("{F117E51B-CE11-5E7f-BC97-A87F90518ED4}");
    public static readonly Guid Axis0PlaceholderGuid = new Guid("{A01B0EE2-CE11-5E71-9B61-53C2AF204CB1}");
    public static readonly Guid Axis1PlaceholderGuid = new Guid("{A127B8E3-CE11-5E73-A164-F82FD643DB59}");
    public static readonly Guid SlicerPlaceholderGuid = new Guid("{511CE125-CE11-5E79-B219-5915CCABE197}");
    public static readonly Guid DrillTargetsPlaceholderGuid = new Guid("{D121117A-126E-7579-B219-5915CCABE197}");
    public static readonly Guid ShapesPlaceholderGuid = new Guid("{F93D80D8-16BA-4E1F-A4DD-506949B7A166}");
}

public partial class CellSetView<T>
{
    /// <summary>
    /// Set by the constructor's injection callback; BindShapesPlaceholder uses it to create one tab
    /// per shape resource.
    /// </summary>
    ResourcePlaceholderTabBuilder _tabBuilder;
    protected PlaceHolder conditionalFormatting3DViewPlaceholder;
    protected TemplateInstanceStack TemplateInstanceStack;
    protected QueryPlaceholder slicersPlaceholder;
    protected QueryPlaceholder filtersPlaceholder;
    protected QueryPlaceholder axis0Placeholder;
    protected ResourcePlaceholder shapesPlaceholder;
    protected HtmlGenericControl shapesPlaceholderDiv;
    protected HtmlImage shapesImage;
    protected HtmlGenericControl slicersPlaceholderDiv;

    protected CellSetQueryPlaceholderHelper PlaceholderHelper { get; set; }

    /// <summary>
    /// Rebuilt on every InitializePlaceholderHelpers call, and the target when a faulty part is
    /// found in the slicers query.
    /// </summary>
    SlicerQueryPlaceholderHelper SlicersPlaceholderHelper { get; set; }

    protected FilterCollectionPlaceholderHelper FiltersPlaceholderHelper { get; set; }

    /// <summary>
    /// Query-diagnosis actions queued by ExposeFaultyQueryPart when the query design panel is on,
    /// later serialized into the InitialQueryActions script property.
    /// </summary>
    readonly ActionCollection _initialQueryActions = new ActionCollection();
    /// <summary>
    /// Names of placeholders that start visible on the client; filled on full render and exposed
    /// through InitialVisiblePlaceholders.
    /// </summary>
    readonly List<string> _initialVisiblePlaceholders = new List<string>();
}

public partial class CellSetView<T>
{
    /// <summary>
    /// True for any profile on the new UI; otherwise placeholders may be toggled only outside print
    /// design mode.
    /// </summary>
    public bool AllowTogglePlaceholders => Profile.IsUsingNewUI() || !Controller.IsInPrintDesignMode;

    protected IList<string> InitialVisiblePlaceholders => _initialVisiblePlaceholders;

    protected override ExtractableScriptControlDescriptor ScriptControlDescriptor
    {
        get
        {
            // Extends the base descriptor with the stack's client id, initially visible
            // placeholders and both state pocket keys. It also adds the print page size and
            // settings, page scale and order items built from this control's ClientID, and the
            // queued query actions. DesignMode is always true.
            var descriptor = base.ScriptControlDescriptor;
            descriptor.AddProperty("DesignMode", true);
            descriptor.AddProperty("StackClientId", TemplateInstanceStack.ClientID);
            descriptor.AddProperty("InitialVisiblePlaceholders", InitialVisiblePlaceholders);
            descriptor.AddProperty("FiltersStatePocketKey", Controller.FiltersStatePocket.StatePocketKey);
            descriptor.AddProperty("SlicerStatePocketKey", Controller.SlicersStatePocket.StatePocketKey);
            descriptor.AddProperty("PrintPageSize", PrintResolution.GetPageSize(ResourceInstance));
            descriptor.AddProperty("IsInPageBreakPreview", Controller.IsInPrintDesignMode);
            descriptor.AddProperty("PageScaleItems", PelvazoCellSetOptionProvider.PageScaleItems(ClientID));
            descriptor.AddProperty("PageOrderItems", PelvazoCellSetOptionProvider.PageOrderItems(ClientID));
            descriptor.AddProperty("PrintDesign", ResourceInstance.PrintDesign);
            descriptor.AddProperty("DefaultDetailReportDrillThrough", ResourceInstance.DefaultDetailReportDrillThrough);
            // The actions are already serialized to JSON text, so they go through
            // AddScriptProperty rather than AddProperty.
            descriptor.AddScriptProperty("InitialQueryActions", _initialQueryActions.AsEnumerable().PelvazoToClientJson());

            // Maps each ribbon item name to its option id: export, aggregate, drill-through,
            // print-design alignment, page order, scaling and page-break items. The whole map is
            // serialized with LegacyToJson.
            descriptor.AddScriptProperty("RibbonItems", new
            {
                Export = PelvazoOptionItemBase.OptionId<OptionItemTypes.Home.Export>(),
                AggregateFirst = PelvazoOptionItemBase.OptionId<OptionItemTypes.Data.AggregateFirst>(),
                AggregateLast = PelvazoOptionItemBase.OptionId<OptionItemTypes.Data.AggregateLast>(),
                CellCalculations = PelvazoOptionItemBase.OptionId<OptionItemTypes.View.CellCalculations>(),
                ToggleDesignControls = PelvazoOptionItemBase.OptionId<OptionItemTypes.Data.ToggleDesignControls>(),
                DesignControlsPane = PelvazoOptionItemBase.OptionId<OptionItemTypes.View.DesignControls>(),
                DrillThrough = PelvazoOptionItemBase.OptionId<OptionItemTypes.Data.DrillThrough>(),
                PageBreakPreview = PelvazoOptionItemBase.OptionId<OptionItemTypes.View.PrintDesign>(),
                PelvazoViewPreview = PelvazoOptionItemBase.OptionId<OptionItemTypes.View.PortalDesign>(),
                TopAlign = PelvazoOptionItemBase.OptionId<OptionItemTypes.Design.PrintDesign.TopAlign>(),
                VerticalCenterAlign = PelvazoOptionItemBase.OptionId<OptionItemTypes.Design.PrintDesign.VerticalCenterAlign>(),
                BottomAlign = PelvazoOptionItemBase.OptionId<OptionItemTypes.Design.PrintDesign.BottomAlign>(),
                LeftAlign = PelvazoOptionItemBase.OptionId<OptionItemTypes.Design.PrintDesign.LeftAlign>(),
                CenterAlign = PelvazoOptionItemBase.OptionId<OptionItemTypes.Design.PrintDesign.CenterAlign>(),
                RightAlign = PelvazoOptionItemBase.OptionId<OptionItemTypes.Design.PrintDesign.RightAlign>(),
                PlaceholderPageOrder = PelvazoOptionItemBase.OptionId<OptionItemTypes.Design.PrintDesign.PageOrder.PageOrder>(),
                PlaceholderScale = PelvazoOptionItemBase.OptionId<OptionItemTypes.Design.PrintDesign.PageScale.Scaling>(),
                PlaceholderWidth = PelvazoOptionItemBase.OptionId<OptionItemTypes.Design.PrintDesign.PageScale.PagesWide>(),
                PlaceholderHeight = PelvazoOptionItemBase.OptionId<OptionItemTypes.Design.PrintDesign.PageScale.PagesTall>(),
                ResetPageBreaks = PelvazoOptionItemBase.OptionId<OptionItemTypes.Design.PrintDesign.ResetPageBreaks>()
            }.LegacyToJson());
            return descriptor;
        }
    }
}
