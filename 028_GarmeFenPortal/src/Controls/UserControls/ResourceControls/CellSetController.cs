/*
 * Connects a cell-set resource to client requests and to its query, view state and drill services.
 * The constructor callback supplies the dependencies, while the option provider and the slicer and
 * filter state pockets are looked up from state pockets when first needed. Requests that change
 * the query go through PerformQueryActionSafe. It refuses to run while a template instance editor
 * is open and turns localized errors into a display-error action. Otherwise it returns actions
 * that refresh the view, can mark unsaved changes, and repopulate the axis placeholders. Summary
 * toggles edit the template instances on an axis, and subtotals are an exclusive mode built on the
 * total template.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders;
using GarmeFen.Portal.Controls.SimpleSlicers;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.OptionItemTypes.Data.ColumnSummaries;
using GarmeFen.Portal.ViewStates;
using GarmeFen.Presentation;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Printing;
using GarmeFen.Resources.Query;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Exceptions;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using Pelvazo.Threading;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core.Resources;
using QueryText = GarmeFen.Resources.Query.QueryText;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    /// <summary>
    /// Settings that controllers created with the same key must share, such as
    /// OptionProviderGetter, are kept in the state pocket. The private fields only cache services
    /// and per-instance lookups.
    /// </summary>
    public class CellSetController : ResourceController<GarmeFen.Resources.CellSets.CellSetResource>
    {
        /// <summary>
        /// Key under which OptionProviderGetter is stored in the state pocket.
        /// </summary>
        private const string OptionProviderGetterKey = "OptionProviderGetter";
        /// <summary>
        /// Lazily filled caches behind SlicersStatePocket and FiltersStatePocket; each is null
        /// until its property is first read.
        /// </summary>
        private IStatePocket _slicersStatePocket;
        private IStatePocket _filtersStatePocket;
        private ISecurityService _securityService;
        private ICellSetDrillThrough _cellSetDrillThrough;
        private ICellSetDrill _cellSetDrill;


        public CellSetController(string statePocketKey)
            : base(statePocketKey)
        {
            // The callback assigns the resource view state and the security, drill-through and
            // drill services. ViewState, ControllerMutex and the drill and summary members all
            // read these, so they are usable only once it has run.
            FakeInjection.ForStatePocket(statePocketKey).With((ICellSetResourceViewState viewState, ISecurityService securityService, ICellSetDrillThrough cellSetDrillAcross, ICellSetDrill cellSetDrill) =>
            {
                ResourceViewState = viewState;
                _securityService = securityService;
                _cellSetDrillThrough = cellSetDrillAcross;
                _cellSetDrill = cellSetDrill;
            });
        }

        /// <summary>
        /// The getter is stored in the state pocket rather than a field, so a later controller
        /// created with the same key sees it. Reading yields null when it was never set or when the
        /// stored value is of another type.
        /// </summary>
        public Func<string, ICellSetViewOptionProvider> OptionProviderGetter
        {
            get { return StatePocket[OptionProviderGetterKey] as Func<string, ICellSetViewOptionProvider>; }
            set { StatePocket[OptionProviderGetterKey] = value; }
        }

        /// <summary>
        /// Calls the stored getter with this controller's state pocket key on every read. If the
        /// getter was never set, invoking the null delegate throws a NullReferenceException.
        /// </summary>
        public ICellSetViewOptionProvider OptionProvider { get { return OptionProviderGetter(StatePocket.StatePocketKey); } }

        public override IFilterProvider CreateFilterProvider()
        {
            return new CellSetDashboardCellFilterProvider(ResourceInstance, ViewState);
        }

        /// <summary>
        /// Child key of this controller's pocket. Callers test it with IsNotEmpty before building a
        /// TemplateInstanceStackController from it.
        /// </summary>
        private string TemplateInstanceStackStatePocketKey
        {
            get { return StatePocket.ChildKeys().Get("TemplateInstanceStack"); }
        }

        /// <summary>
        /// The lock object is the resource view state, so every controller sharing that object
        /// serializes on the same lock.
        /// </summary>
        public override object ControllerMutex
        {
            get { return ResourceViewState; }
        }

        protected ICellSetViewState ViewState
        {
            get { return ResourceViewState.CellSetViewState; }
        }

        private ICellSetResourceViewState ResourceViewState { get; set; }

        public bool IsInPrintDesignMode
        {
            get
            {
                return ViewState.IsInPrintDesignMode;
            }
            set
            {
                ViewState.IsInPrintDesignMode = value;
            }
        }

        public bool ShowHiddenMembers
        {
            get
            {
                return ViewState.ShowHiddenMembers;
            }
            set
            {
                ViewState.ShowHiddenMembers = value;
            }
        }

        public bool ShowSlicersInline
        {
            get { return ResourceInstance.ShowSlicersInline; }
            set { ResourceInstance.ShowSlicersInline = value; }
        }

        public bool DefaultDetailReportDrillThrough
        {
            set { ResourceInstance.DefaultDetailReportDrillThrough = value; }
        }

        /// <summary>
        /// Write-only: sets a flag on the resource properties, and there is no getter.
        /// </summary>
        public bool AlwaysAvailableToPelvazoAi
        {
            set { ResourceInstance.Properties.CopilotEnabled = value; }
        }

        public IStatePocket SlicersStatePocket
        {
            // Resolved once per controller instance from the key held by the resource view state,
            // then reused.
            get { return _slicersStatePocket ?? (_slicersStatePocket = StaticStatePocketProvider.GetOrCreate(ResourceViewState.SlicersStatePocketKey)); }
        }

        public IStatePocket FiltersStatePocket
        {
            get { return _filtersStatePocket ?? (_filtersStatePocket = StaticStatePocketProvider.GetOrCreate(ResourceViewState.FiltersStatePocketKey)); }
        }

        internal void UpdateSelections(ClientSelections clientSelections)
        {
            ViewState.UpdateSelections(clientSelections);
        }

        internal void UpdateContextSelections(ClientSelections clientSelections)
        {
            ViewState.UpdateContextSelections(clientSelections);
        }

        public void ClearAllSelections()
        {
            ViewState.Selections = DataSelections.Empty;
        }

        /// <summary>
        /// Selections are stored before the lock is taken. Inside the lock it creates a child view
        /// state key named by a fresh GUID, prepares the drill-through target under that key, and
        /// returns the key.
        /// </summary>
        public ViewStateKey DrillThroughOnSelection(Guid? drillTargetId, ClientSelections clientSelections)
        {
            ViewState.UpdateSelections(clientSelections);

            using (PelvazoLock.Lock(ControllerMutex))
            {
                ViewStateKey viewStateKey = ResourceViewState.ViewStateKey.GenerateChild(Guid.NewGuid().ToString());
                _cellSetDrillThrough.PrepareDrillThrough(drillTargetId, viewStateKey);
                return viewStateKey;
            }
        }


        /// <summary>
        /// CleanViewQuery and RemoveSignFlipping edit the query directly and always report unsaved
        /// changes. They skip the template-editor guard that PerformQueryActionSafe applies.
        /// </summary>
        public ActionCollection CleanViewQuery()
        {
            ActionCollection response = new ActionCollection();
            ResourceInstance.CleanViewQuery();
            UpdateClientViews(response, true);
            return response;
        }

        public ActionCollection RemoveSignFlipping()
        {
            ActionCollection response = new ActionCollection();
            // Removes every sign flip from the query at once.
            ResourceInstance.Query.SignFlips.Clear();
            UpdateClientViews(response, true);
            return response;
        }

        public ActionCollection DrillUpDownOnSelection(ClientSelections clientSelections, bool down)
        {

            // Without a snapshot the client selections cannot be mapped to data selections, so an
            // empty action collection is returned and the view is not refreshed.
            ICellSetSnapshot currentCellSetSnapshot = ViewState.GetSnapshot();
            return currentCellSetSnapshot == null ? new ActionCollection() : DrillUpDownOnSelection(down, clientSelections.ToDataSelections(currentCellSetSnapshot));
        }

        protected ActionCollection DrillUpDownOnSelection(bool down, IDataSelections selections)
        {
            // A user who may not explore gets an empty collection rather than an error.
            if (!_securityService.CanExplore(ResourceInstance.Properties, User.CurrentUser))
                return new ActionCollection();

            // Drilling passes false, so no unsaved-changes marker is added to the response.
            return PerformQueryActionSafe(() => PerformDrillUpDownOnSelection(down, selections), false);
        }

        /// <summary>
        /// The editor check runs before the action, so the query is left untouched while an editor
        /// is open. Only LocalizedException is caught: its advanced message becomes a single
        /// display-error action with no view update. Any other exception propagates to the caller.
        /// </summary>
        protected ActionCollection PerformQueryActionSafe(Action action, bool shouldMarkUnsaved)
        {
            ActionCollection response = ErrorIfTemplateInstanceEditorOpen();
            if (response != null)
                return response;

            try
            {
                action();
                return UpdateClientActions(shouldMarkUnsaved);
            }
            catch (LocalizedException e)
            {
                return new ActionCollection
                           {
                               {ClientAction.DisplayErrorAction, new DisplayErrorInfo(e.AdvancedErrorMessage)}
                           };
            }
        }

        /// <summary>
        /// Returns a collection with one error action when the template instance stack has at least
        /// one open editor, and null otherwise. PerformQueryActionSafe reads null as permission to
        /// continue.
        /// </summary>
        private ActionCollection ErrorIfTemplateInstanceEditorOpen()
        {
            ActionCollection response = new ActionCollection();

            if (TemplateInstanceStackStatePocketKey.IsNotEmpty() && new TemplateInstanceStackController(TemplateInstanceStackStatePocketKey).TemplateInstanceEditors.Any())
            {
                response.Add(ClientAction.DisplayErrorAction, new DisplayErrorInfo(QueryPlaceholderText.Error_DisabledPlaceholder));
                return response;
            }

            return null;
        }

        private ActionCollection UpdateClientActions(bool shouldMarkUnsaved)
        {
            ActionCollection response = new ActionCollection();
            UpdateClientViews(response, shouldMarkUnsaved);
            // Inside a template instance stack, both axis placeholders are repopulated so they
            // match the changed query.
            if (TemplateInstanceStackStatePocketKey.IsNotEmpty())
            {
                response.Actions.Add(PlaceholderHelper.FromStatePocketKey(StatePocket.StatePocketKey).RepopulatePlaceholder(CellSetView.Axis0PlaceholderGuid));
                response.Actions.Add(PlaceholderHelper.FromStatePocketKey(StatePocket.StatePocketKey).RepopulatePlaceholder(CellSetView.Axis1PlaceholderGuid));
            }
            return response;
        }

        private static void UpdateClientViews(ActionCollection response, bool shouldMarkUnsavedChanges)
        {
            response.Add(ClientAction.UpdateViewAction);
            if (shouldMarkUnsavedChanges)
                response.Add(ClientAction.MarkAsUnsavedChangesAction);
        }

        private void PerformDrillUpDownOnSelection(bool down, IDataSelections selections)
        {
            if (down)
                _cellSetDrill.DrillDown(selections);
            else
                _cellSetDrill.DrillUp(selections);
        }

        public void TransposeAxes()
        {
            ResourceInstance.TransposeAxes();
        }

        /// <summary>
        /// Empties the column axis sets. Unlike UpdateClientActions, it repopulates the axis-0
        /// placeholder whether or not a template instance stack key exists.
        /// </summary>
        public ActionCollection ClearColumnAxis()
        {
            ResourceInstance.Query.ColumnsAxis.Sets.Sets.Clear();
            ActionCollection response = new ActionCollection();
            response.Actions.Add(PlaceholderHelper.FromStatePocketKey(StatePocket.StatePocketKey).RepopulatePlaceholder(CellSetView.Axis0PlaceholderGuid));
            response.Add(ClientAction.UpdateViewAction);
            response.Add(ClientAction.MarkAsUnsavedChangesAction);
            return response;
        }

        public IPaginationUpdater GetPaginationUpdater(Pixels titleHeight, IPivotTableMeasurer measurer)
        {
            return ViewState.GetPaginationUpdater(measurer, titleHeight);
        }

        /// <summary>
        /// If the slicer controller has a placeholder helper, that helper wins and its own query
        /// supplies the exception. Otherwise the resource query's last diagnosable exception is
        /// used.
        /// </summary>
        internal ActionCollection FetchQueryDiagnosis()
        {
            SimpleSlicerController slicers = new SimpleSlicerController(SimpleSlicerController.SlicersStatePocketKey(StatePocket));
            PlaceholderHelper placeholderHelper = slicers.FetchQueryDiagnosisPlaceholderHelper();

            QueryPartDiagnosisException exception = placeholderHelper != null ? placeholderHelper.Query.LastDiagnosableException : ResourceInstance.Query.LastDiagnosableException;

            if (placeholderHelper == null)
            {
                if (exception != null)
                {
                    // Looks for the faulty query part among the resource filters for the current
                    // connection. If it is found, the diagnosis targets the filters pocket;
                    // otherwise it targets this controller's pocket.
                    placeholderHelper = PlaceholderHelper.FromStatePocketKey(ResourceInstance.Filters.ForConnection(ResourceInstance.Connection).RecurseOnQuery(qp => qp.Guid == exception.FaultyQueryPartId, null, null, null, null, out _).Any() ? FiltersStatePocket.StatePocketKey : StatePocket.StatePocketKey);
                }
                else
                {
                    // With no slicer helper and no recorded exception there is nothing to
                    // diagnose, so a localized error is thrown.
                    throw new LocalizedException("An unexpected query error has occurred", QueryText.Error_QueryDiagnosisUnavailable, QueryText.Error_QueryDiagnosisUnavailable);
                }
            }

            TemplateInstanceStackController templateInstanceStack = new TemplateInstanceStackController(TemplateInstanceStackStatePocketKey);
            // When the slicer helper was used, the exception passed on here may still be null.
            return templateInstanceStack.FetchQueryDiagnosis(placeholderHelper, exception);
        }

        /// <summary>
        /// Requires ViewState to be a CellSetViewState; for any other implementation the cast
        /// throws InvalidCastException.
        /// </summary>
        internal void PopulateSelections(CellSetSelectionSetBuilder selectionSetBuilder)
        {
            ((CellSetViewState)ViewState).PopulateSelections(selectionSetBuilder);
        }

        /// <summary>
        /// Maps the option item type to an axis and a summary template: column summary types act on
        /// the X axis and row summary types on the Y axis. Both Subtotal types go to ToggleSubTotal
        /// with the total template. An item type that matches no branch changes nothing and does
        /// not mark the resource unsaved.
        /// </summary>
        public void ToggleSummary(PelvazoOptionItemBase summaryItem)
        {
            // When visual column summaries are on, a column summary gets a visual label as its
            // instance name. Row summaries always pass null and keep the default name.
            var alreadyToggled = OptionProvider.VisualColumnSummaries;
            if (summaryItem.Name == typeof(Average))
            {
                ToggleSummary(AxisIndex.XAxis, SystemResources.SummaryAverage, alreadyToggled
                    ? new GarmeFen.Core.Localization.LocalizableString(CellSetText.Label_VisualAverage)
                    : null);
            }
            else if (summaryItem.Name == typeof(Maximum))
            {
                ToggleSummary(AxisIndex.XAxis, SystemResources.SummaryMaximum, alreadyToggled
                    ? new GarmeFen.Core.Localization.LocalizableString(CellSetText.Label_VisualMaximum)
                    : null);
            }
            else if (summaryItem.Name == typeof(Minimum))
            {
                ToggleSummary(AxisIndex.XAxis, SystemResources.SummaryMinimum, alreadyToggled
                    ? new GarmeFen.Core.Localization.LocalizableString(CellSetText.Label_VisualMinimum)
                    : null);
            }
            else if (summaryItem.Name == typeof(Total))
            {
                ToggleSummary(AxisIndex.XAxis, SystemResources.SummaryTotal, alreadyToggled
                    ? new GarmeFen.Core.Localization.LocalizableString(CellSetText.Label_VisualSum)
                    : null);
            }
            else if (summaryItem.Name == typeof(Subtotal))
            {
                ToggleSubTotal(AxisIndex.XAxis, SystemResources.SummaryTotal);
            }
            else if (summaryItem.Name == typeof(GarmeFen.Portal.OptionItemTypes.Data.RowSummaries.Average))
            {
                ToggleSummary(AxisIndex.YAxis, SystemResources.SummaryAverage, null);
            }
            else if (summaryItem.Name == typeof(GarmeFen.Portal.OptionItemTypes.Data.RowSummaries.Maximum))
            {
                ToggleSummary(AxisIndex.YAxis, SystemResources.SummaryMaximum, null);
            }
            else if (summaryItem.Name == typeof(GarmeFen.Portal.OptionItemTypes.Data.RowSummaries.Minimum))
            {
                ToggleSummary(AxisIndex.YAxis, SystemResources.SummaryMinimum, null);
            }
            else if (summaryItem.Name == typeof(GarmeFen.Portal.OptionItemTypes.Data.RowSummaries.Total))
            {
                ToggleSummary(AxisIndex.YAxis, SystemResources.SummaryTotal, null);
            }
            else if (summaryItem.Name == typeof(GarmeFen.Portal.OptionItemTypes.Data.RowSummaries.Subtotal))
            {
                ToggleSubTotal(AxisIndex.YAxis, SystemResources.SummaryTotal);
            }
        }

        /// <summary>
        /// Subtotal mode means the total template is applied and IncludeSubtotals is set on the
        /// axis. If that mode is already on, it is switched off. Otherwise every summary is removed
        /// first, leaving Total as the only one, and then the flag is set. Example: on an axis with
        /// Average applied, toggling Subtotal removes Average, adds Total and sets IncludeSubtotals
        /// to true.
        /// </summary>
        private void ToggleSubTotal(AxisIndex axis, Guid template)
        {
            if (ResourceInstance.Query.IsSummaryTemplateApplied(axis, template) && ResourceInstance.Query.Axes[(int)axis].IncludeSubtotals)
            {
                RemoveSubTotal(axis);
            }
            else
            {
                RemoveAllSummariesFromAxis(axis);
                ApplyTemplateToAxis(axis, template);
                ResourceInstance.Query.Axes[(int)axis].IncludeSubtotals = true;
            }

            ResourceInstance.MarkAsUnsaved();
        }

        private void RemoveSubTotal(AxisIndex axis)
        {
            RemoveAllSummariesFromAxis(axis);
            ResourceInstance.Query.Axes[(int)axis].IncludeSubtotals = false;
        }

        /// <summary>
        /// A plain summary is removed only when it is applied outside subtotal mode. Example: if
        /// Total is toggled on an axis in subtotal mode, the else branch runs, RemoveSubTotal
        /// clears all summaries and the flag, and Total is added back as an ordinary summary.
        /// Adding keeps the other summaries on the axis, so several can coexist.
        /// </summary>
        private void ToggleSummary(AxisIndex axis, Guid template, GarmeFen.Core.Localization.LocalizableString customTemplateInstanceName)
        {
            if (ResourceInstance.Query.IsSummaryTemplateApplied(axis, template) && !ResourceInstance.Query.Axes[(int)axis].IncludeSubtotals)
            {
                RemoveTemplateFromAxis(axis, template);
            }
            else
            {
                if (ResourceInstance.Query.Axes[(int)axis].IncludeSubtotals)
                    RemoveSubTotal(axis);

                ApplyTemplateToAxis(axis, template, customTemplateInstanceName);
            }

            ResourceInstance.MarkAsUnsaved();
        }

        private void RemoveTemplateFromAxis(AxisIndex axis, Guid template)
        {
            // Removes every instance built from the template, duplicates included.
            ResourceInstance.Query.Axes[(int)axis].TemplateInstances.RemoveAll(t => t.TemplateInstance.TemplateResource.Id == template);
        }

        private void ApplyTemplateToAxis(AxisIndex axis, Guid template, GarmeFen.Core.Localization.LocalizableString customTemplateInstanceName = null)
        {
            // Each call creates a new instance; the axis list is not checked for an existing one.
            TypedTemplateInstance templateInstance = TemplateInstanceCreation.CreateTemplateInstance(template);

            if (customTemplateInstanceName != null)
            {
                templateInstance.Name = customTemplateInstanceName;
            }

            ResourceInstance.Query.Axes[(int)axis].TemplateInstances.Add(templateInstance);
        }

        private void RemoveAllSummariesFromAxis(AxisIndex axis)
        {
            // Removes only the instances that QueryPart.IsSummaryTemplate accepts; other template
            // instances stay on the axis.
            ResourceInstance.Query.Axes[(int)axis].TemplateInstances.RemoveAll(QueryPart.IsSummaryTemplate);
        }

        public IEnumerable<PelvazoOptionItemBase> BuildSummaryOptionItems()
        {
            // The items are materialized into a list before owner ids are set, so the ids land on
            // the same instances that are returned.
            List<PelvazoOptionItemBase> list = OptionProvider.SummaryMenus().ToList();
            ((OptionProviderBase)OptionProvider).SetClientOwnerIdRecursive(list);
            return list;

        }

        internal virtual List<PelvazoOptionItemBase> GetContextMenuItems()
        {
            // Context items are built from the resource and the current context selections, not
            // from the main selections.
            List<PelvazoOptionItemBase> menuItems = OptionProvider.GetContextItems(CreateCellSetSelectionContext()).ToList();
            OptionProvider.SetClientOwnerIdRecursive(menuItems);
            return menuItems;
        }

        private CellSetSelectionContext CreateCellSetSelectionContext()
        {
            return new CellSetSelectionContext(ResourceInstance, ViewState.ContextSelections);
        }
    }
}
