/*
 * Exposes cell-set actions to client script as web methods. Each method rebuilds a
 * CellSetController from the state pocket key sent by the client. All methods except the
 * pagination pair work under the session write lock, and many cancel the current queries before
 * taking it. Methods that change the view return an ActionCollection that tells the client what to
 * update. Pagination reads its inputs under a read lock and then measures and paginates outside
 * the lock, in a lifetime scope from PaginationScopeFactory. The two exception classes carry
 * server exceptions to the client as JSON messages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web.Script.Services;
using System.Web.Services;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.QueryParameters.SimpleParameters;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.DrillThroughCellSets;
using GarmeFen.Portal.Modules;
using GarmeFen.Presentation;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.Slicers;
using Pelvazo.JsonSerialization;
using Pelvazo.Query;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using Pelvazo.XpressionGrid;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    /// <summary>
    /// ScriptService lets client script call these methods, and each GenerateScriptType makes the
    /// named type available to the client.
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    [ScriptService]
    [GenerateScriptType(typeof(PageAlignment))]
    [GenerateScriptType(typeof(PageScale))]
    [GenerateScriptType(typeof(PageOrder))]
    public class CellSetService : WebService
    {
        /// <summary>
        /// Toggles a summary item sent as JSON, rebuilds the summary option groups and returns
        /// actions that refresh the view, replace the option items and flag unsaved changes.
        /// </summary>
        [WebMethod]
        public ActionCollection ToggleSummary(string statePocketKey, string summaryItemJson)
        {
            // Running queries are cancelled before the session write lock is requested.
            BannerService.CancelCurrentQueries();
            using (Helpers.WebServiceHelper.AcquireSessionWriteLock())
            {
                var summaryItem =
                    summaryItemJson.LegacyParseJson<PelvazoOptionItemBase>();

                var controller = new CellSetController(statePocketKey);
                controller.ToggleSummary(summaryItem);
                var options = controller.BuildSummaryOptionItems();

                // options is a list of groups; SelectMany flattens each group's Items to update
                // the provider, while the client receives the grouped list.
                controller.OptionProvider.Update(options.SelectMany(i => i.Items));

                return new ActionCollection
                           {
                               {ClientAction.UpdateViewAction, null},
                               {ClientAction.UpdateOptionItemsAction, options},
                               {ClientAction.MarkAsUnsavedChangesAction, null}
                           };
            }
        }

        [WebMethod]
        public IList<PelvazoOptionItemBase> GetContextMenuItems(string statePocketKey, ClientSelections clientSelections)
        {
            using (Helpers.WebServiceHelper.AcquireSessionWriteLock())
            {
                var controller = new CellSetController(statePocketKey);
                // The context selections are stored on the controller before the menu items are
                // built from it.
                controller.UpdateContextSelections(clientSelections);

                return controller.GetContextMenuItems();
            }
        }

        [WebMethod]
        public void UpdateSelections(string statePocketKey, ClientSelections clientSelections)
        {
            using (Helpers.WebServiceHelper.AcquireSessionWriteLock())
            {
                var controller = new CellSetController(statePocketKey);
                controller.UpdateSelections(clientSelections);
            }
        }

        /// <summary>
        /// The pocket's resource must be a DrillThroughCellSet; otherwise the cast throws
        /// InvalidCastException. After MaxRows is set, the drill-through option provider is marked
        /// dirty.
        /// </summary>
        [WebMethod]
        public void SetMaxRows(string statePocketKey, uint maxRows)
        {
            BannerService.CancelCurrentQueries();
            using (Helpers.WebServiceHelper.AcquireSessionWriteLock())
            {
                var controller = new CellSetController(statePocketKey);
                ((DrillThroughCellSet)controller.ResourceInstance).DrillThroughQuery.MaxRows = maxRows;
                OptionProviderService
                    .FromStatePocketKey<DrillThroughViewOptionProvider>(statePocketKey)
                    .MarkAsDirty();
            }
        }

        [WebMethod]
        public ActionCollection DrillUpDownOnSelection(string statePocketKey, ClientSelections clientSelections, bool down)
        {
            BannerService.CancelCurrentQueries();
            using (Helpers.WebServiceHelper.AcquireSessionWriteLock())
            {
                var controller = new CellSetController(statePocketKey);
                // down selects the direction; true drills down and false drills up on the selected
                // members.
                return controller.DrillUpDownOnSelection(clientSelections, down);
            }
        }

        /// <summary>
        /// Returns the view state key produced by the controller for the drill target and
        /// selections.
        /// </summary>
        [WebMethod]
        public ViewStateKey PrepareDrillAcross(string statePocketKey,  Guid? drillTargetId, ClientSelections clientSelections)
        {
            using (Helpers.WebServiceHelper.AcquireSessionWriteLock())
            {
                try
                {
                    var controller = new CellSetController(statePocketKey);
                    return controller.DrillThroughOnSelection(drillTargetId, clientSelections);
                }
                catch (FilterByCalculationException exception)
                {
                    // Rewraps the error so that its message reaches the client as JSON with the
                    // type name, message and help link.
                    throw new FilterByCalculationWebServiceException(exception);
                }
            }
        }

        [WebMethod]
        public ActionCollection CleanViewQuery(string statePocketKey)
        {
            BannerService.CancelCurrentQueries();
            using (Helpers.WebServiceHelper.AcquireSessionWriteLock())
            {
                var controller = new CellSetController(statePocketKey);
                return controller.CleanViewQuery();
            }
        }

        [WebMethod]
        public ActionCollection RemoveSignFlipping(string statePocketKey)
        {
            BannerService.CancelCurrentQueries();
            using (Helpers.WebServiceHelper.AcquireSessionWriteLock())
            {
                var controller = new CellSetController(statePocketKey);

                return controller.RemoveSignFlipping();
            }
        }

        /// <summary>
        /// Stores the position and then syncs the checked state of the matching ribbon items, which
        /// differ between the new and the old UI.
        /// </summary>
        [WebMethod]
        public void SetAggregatePosition(string statePocketKey, AggregatePosition position)
        {
            BannerService.CancelCurrentQueries();
            using (Helpers.WebServiceHelper.AcquireSessionWriteLock())
            {
                var controller = new CellSetController(statePocketKey);
                controller.ResourceInstance.AggregatePosition = position;

                var provider = OptionProviderService.FromStatePocketKey<AnalysisViewOptionProvider>(statePocketKey);
                IOrganizationScopedProfile profile = null;
                // profile is assigned inside the callback passed to With, and it is read on the
                // next line.
                FakeInjection.ForStatePocket(statePocketKey).With((IOrganizationScopedProfile orgScopedProfile) => profile = orgScopedProfile);

                // New UI: three items and exactly one is checked. Example: Last gives Default
                // false, AggregateFirst false and AggregateLast true.
                if (profile.IsUsingNewUI())
                {
                    provider.Find(typeof(OptionItemTypes.Data.AggregatePositions.Default)).Checked =
                        controller.ResourceInstance.AggregatePosition == AggregatePosition.Default;

                    provider.Find(typeof(OptionItemTypes.Data.AggregatePositions.AggregateFirst)).Checked =
                        controller.ResourceInstance.AggregatePosition == AggregatePosition.First;

                    provider.Find(typeof(OptionItemTypes.Data.AggregatePositions.AggregateLast)).Checked =
                        controller.ResourceInstance.AggregatePosition == AggregatePosition.Last;
                    // Returns early so the old UI's two items are left untouched.
                    return;
                }
                
                // Old UI: two toggles; Default leaves both unchecked, and First or Last checks
                // only its own item.
                provider.Find(typeof(OptionItemTypes.Data.AggregateFirst)).Checked =
                    controller.ResourceInstance.AggregatePosition == AggregatePosition.First;

                provider.Find(typeof(OptionItemTypes.Data.AggregateLast)).Checked =
                    controller.ResourceInstance.AggregatePosition == AggregatePosition.Last;
            }
        }

        [WebMethod]
        public ActionCollection ClearQueryColumns(string statePocketKey)
        {
            BannerService.CancelCurrentQueries();
            using (Helpers.WebServiceHelper.AcquireSessionWriteLock())
            {
                var controller = new CellSetController(statePocketKey);
                return controller.ClearColumnAxis();
            }
        }

        [WebMethod]
        public ActionCollection FetchQueryDiagnosis(string statePocketKey)
        {
            using (Helpers.WebServiceHelper.AcquireSessionWriteLock())
            {
                var controller = new CellSetController(statePocketKey);
                return controller.FetchQueryDiagnosis();
            }
        }

        [WebMethod]
        public string RebuildPrintDesign(string statePocketKey)
        {
            // Identical to PaginatePrintDesign; both names reach the same code.
            return PaginatePrintDesign(statePocketKey);
        }

        [WebMethod]
        public string PaginatePrintDesign(string statePocketKey)
        {
            CellSetPrintDesign printDesign;
            CellSetController controller;
            IScoped<PaginationScopeFactory> paginationScopeFactory;

            // Only a read lock is taken, and only to build the controller, take the print design
            // via JsonClone and get the request-scoped factory. The slower measuring runs after
            // the lock is released.
            using (Helpers.WebServiceHelper.AcquireSessionReadLock())
            {
                controller = new CellSetController(statePocketKey);
                printDesign = controller.ResourceInstance.PrintDesign.JsonClone();
                paginationScopeFactory = RequestScoped.ForHttpContext<PaginationScopeFactory>(Context, null);
            }

            // The outer using disposes the request-scoped factory wrapper, and the inner using
            // disposes the lifetime scope it began.
            using (paginationScopeFactory)
            {
                using (var scope = paginationScopeFactory.Value.BeginScope(controller.ResourceInstance, statePocketKey))
                {
                    var titleMeasurer = scope.Resolve<Portal.Printing.Phantom.Measurer.ITitleMeasurer>();
                    var pivotTableMeasurer = scope.Resolve<IPivotTableMeasurer>();

                    // The title height is measured once and passed with the pivot table measurer;
                    // the updated print design is returned as a JSON string.
                    return controller.GetPaginationUpdater(titleMeasurer.MeasureTitleHeight(), pivotTableMeasurer)
                        .UpdatePagination(printDesign).LegacyToJson();
                }
            }
        }

        [WebMethod]
        public string GetMdx(string statePocketKey)
        {
            using (Helpers.WebServiceHelper.AcquireSessionWriteLock())
            {
                var controller = new CellSetController(statePocketKey);

                // Builds an evaluator for the pocket's resource and returns the query text it
                // produces.
                return controller.ResourceInstance.CreateEvaluator().GetMdx();
            }
        }
    } 

    /// <summary>
    /// The exception message is a JSON object with the exception's full type name, its message and
    /// a help URL for the error.
    /// </summary>
    public class FilterByCalculationWebServiceException : Exception
    {
        public FilterByCalculationWebServiceException(FilterByCalculationException filterByCalculationException)
        : base(PelvazoToClientJson(filterByCalculationException))
        {
        }

        private static string PelvazoToClientJson(FilterByCalculationException filterByCalculationException)
        {
            return new
            {
                ExceptionType = typeof(FilterByCalculationException).FullName,
                filterByCalculationException.Message,
                Url = HelpUrlGenerator.ForError(filterByCalculationException)
            }.PelvazoToClientJson();
        }
    }

    /// <summary>
    /// The JSON message holds the type name, the message and the resource id nested as an object
    /// with a single Id field.
    /// </summary>
    public class UnmappedQueryPartWebServiceException : Exception
    {
        public UnmappedQueryPartWebServiceException(
            UnmappedQueryPartInReviewableResourceException unmappedQueryPartException)
            : base(PelvazoToClientJson(unmappedQueryPartException))
        {
        }

        private static string PelvazoToClientJson(
            UnmappedQueryPartInReviewableResourceException unmappedQueryPartException)
        {
            return new
            {
                ExceptionType = typeof(UnmappedQueryPartInReviewableResourceException).FullName,
                unmappedQueryPartException.Message,
                ResourceId = new { Id = unmappedQueryPartException.ResourceId }
            }.PelvazoToClientJson();
        }
    }

    /// <summary>
    /// Builds the dependency scope that pagination measurers are resolved from, tied to one
    /// resource, the current user and an existing state pocket.
    /// </summary>
    internal class PaginationScopeFactory
    {
        private readonly Pelvazo.Web.Core.Resources.IResourceViewStateFactory _resourceViewStateFactory;
        private readonly Pelvazo.Web.Core.IViewScopeBuilder _viewScopeBuilder;
        private readonly GarmeFen.Core.Security.IUserProvider _user;

        public PaginationScopeFactory(
            [NotNull] Pelvazo.Web.Core.Resources.IResourceViewStateFactory viewStateFactory,
            [NotNull] Pelvazo.Web.Core.IViewScopeBuilder viewScopeBuilder,
            [NotNull] GarmeFen.Core.Security.IUserProvider user)
        {
            _resourceViewStateFactory = viewStateFactory;
            _viewScopeBuilder = viewScopeBuilder;
            _user = user;
        }

        public Pelvazo.DependencyInjection.ILifetimeScope BeginScope(
            GarmeFen.Resources.CellSets.CellSetResource resource,
            string statePocketKey)
        {
            // A fresh ViewStateKey is generated on each call, so each scope gets its own view
            // state. The existing state pocket for the given key is registered as IStatePocket,
            // and the caller must dispose the returned scope.
            return _viewScopeBuilder
                .ForResourceViewState(
                    _resourceViewStateFactory.Create(resource, Pelvazo.Web.Core.Resources.ViewStateKey.Generate()),
                    _user.User)
                .WithPrintConfiguration()
                .WithConfiguration(b => b
                                            .RegisterInstance(StaticStatePocketProvider.GetExisting(statePocketKey))
                                            .As<IStatePocket>())
                .BeginScope();
        }
    }

}
