/*
 * MVC controller whose actions all work on one injected cell set resource. One action runs ad hoc
 * MDX against the resource's connection and turns the cell set into a result object with a query
 * time. Others check or start an on-demand refresh of the resource's measure groups, or report the
 * refresh license status. The rest push an analysis through its serialized model into the view
 * state, and read or change the copilot description. The resource field is the state every action
 * shares. Only UpdateAiDescription changes the resource, and it flags the resource as unsaved when
 * it does.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Pelvazo.Attributes;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Copilot;
using GarmeFen.Portal.ViewStates;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.CellSets.SerializationModel;
using Pelvazo.CubeModel;
using Pelvazo.Olap.Adomd;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.ModelLinking;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Model;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;
using SerilogTracing;

namespace GarmeFen.Portal.Controllers
{
    /// <summary>
    /// Controller that serves resource data queries, supporting page navigation in cell set resources server side.
    /// </summary>
    [TypeScriptService]
    [ResourceController]
    [PelvazoRoute(OrganizationRoute = true)]
    public class CellSetResourceController : System.Web.Mvc.Controller
    {
        /// <summary>
        /// Not readonly, unlike the other fields. Every action reads it, and UpdateAiDescription
        /// changes its properties in place.
        /// </summary>
        private GarmeFen.Resources.CellSets.CellSetResource resource;
        private readonly ICellSetResultBuilder resultBuilder;
        private readonly IOnDemandRefreshAnalyticsService onDemandRefreshService;
        private readonly IUserProvider userProvider;
        private readonly IOnDemandRefreshLicenseEvaluator onDemandRefreshLicenseEvaluator;
        private readonly CopilotModelPatcher copilotModelPatcher;
        private readonly IAnalysisCopilotTools analysisCopilotTools;
        private readonly ICellSetResourceViewState viewState;
        private readonly Serilog.ILogger logger;

        public CellSetResourceController(
            GarmeFen.Resources.CellSets.CellSetResource resource,
            ICellSetResultBuilder resultBuilder,
            IOnDemandRefreshAnalyticsService onDemandRefreshService,
            IUserProvider userProvider,
            IOnDemandRefreshLicenseEvaluator onDemandRefreshLicenseEvaluator,
            CopilotModelPatcher copilotModelPatcher,
            IAnalysisCopilotTools analysisCopilotTools,
            ICellSetResourceViewState viewState,
            Serilog.ILogger logger)
        {
            this.resource = resource;
            this.resultBuilder = resultBuilder;
            this.onDemandRefreshService = onDemandRefreshService;
            this.userProvider = userProvider;
            this.onDemandRefreshLicenseEvaluator = onDemandRefreshLicenseEvaluator;
            this.copilotModelPatcher = copilotModelPatcher;
            this.analysisCopilotTools = analysisCopilotTools;
            this.viewState = viewState;
            this.logger = logger;
        }

        /// <summary>
        /// Executes a free-text MDX query against this resource's connection and returns the
        /// resulting cell set as an adhoc <see cref="CellSetResult"/>. Administrator-only.
        /// </summary>
        [SystemAdministratorsOnly]
        public JsonNetResult<CellSetResult> ExecuteMdx(string mdx)
        {
            // The stopwatch times only the Execute call. Member population, snapshot building and
            // result building are not included in DurationMs.
            var timer = Stopwatch.StartNew();
            var cellSet = StaticAdomdDataManagerFactory.CreateAdomdDataManager(resource.Connection).Execute(mdx, new CubeQueryDetails(resource), "ExecuteMdx");
            timer.Stop();

            // Fills in the query's members on the returned cell set. This runs before the snapshot
            // is built, so the builder works from the populated cell set.
            resource.Query.QueryMemberPopulator(resource.Connection).PopulateResults(cellSet);

            // The factory makes the same choice as CreateSnapshot: a drill-through snapshot when
            // the resource is a DrillThroughCellSet, otherwise a plain one. The page is null. The
            // two empty level lists give one entry for each of two axes, so no levels are passed
            // in as known beforehand.
            var snapshot = new CellSetSnapshotBuilder(resource, page => resource is DrillThroughCellSet
                                                                            ? new DrillThroughCellSetSnapshot(resource, page)
                                                                            : new CellSetSnapshot(resource, page))
                .Build(
                       cellSet,
                       page: null,
                       knownAxisLevels: new List<IEnumerable<IPelvazoLevel>> {Array.Empty<IPelvazoLevel>(), Array.Empty<IPelvazoLevel>()},
                       isRowsOnlyQuery: false);

            // Slicers are left out and numbers come back in the default syntax (the cube's own
            // format strings beside the values), so the ad hoc result carries unformatted values.
            var result = resultBuilder.Build(snapshot,
                                             new CellSetResultOptions {IncludeSlicers = false, NumberFormatting = NumberFormatSyntax.DotNet}, null)
                with {DurationMs = timer.ElapsedMilliseconds};

            return JsonNetResult.CreateClean(result);
        }

        /// <summary>
        /// Checks which of this resource's primary measure groups have on-demand refresh support.
        /// </summary>
        public JsonNetResult<OnDemandRefreshResultsViewModel> EvaluateOnDemandRefreshAnalytics()
        {
            using (var dependenciesRetrieval = logger.StartActivity(Serilog.Events.LogEventLevel.Debug, "Retrieving on-demand dependencies for analytic"))
            {
                // Materialized once so that the same list goes to the support check and to
                // FromResults, which pairs the results with the groups.
                var primaryMeasureGroups = resource.QueryMeasureGroups().ToList();
                var results = onDemandRefreshService.RetrieveOnDemandRefreshSupport(resource.Connection, primaryMeasureGroups);

                // Marks the activity complete once retrieval has finished. Building the view model
                // comes after, though still inside the using block.
                dependenciesRetrieval.Complete();

                return JsonNetResult.CreateForTypeScript(OnDemandRefreshResultsViewModel.FromResults(results, primaryMeasureGroups));
            }
        }

        /// <summary>
        /// Triggers an on-demand refresh of the underlying data and presents the resulting actions.
        /// </summary>
        public async Task<JsonNetResult<OnDemandRefreshProcessResult>> RefreshData()
        {
            using var onDemandRefreshActivity = logger.StartActivity(Serilog.Events.LogEventLevel.Debug, "On-demand refreshing analytic");

            // The measure group names here come from MeasureGroupNames on the resource's query and
            // connection, not from resource.QueryMeasureGroups as in
            // EvaluateOnDemandRefreshAnalytics.
            var primaryMeasureGroups = Pelvazo.Olap.Query.MeasureGroupNames.GetMeasureGroupNames(resource.Query, resource.Connection).ToList();
            // No company is given. The trigger records the resource's name and the current user's
            // name. ConfigureAwait(false) means the rest of the method may run without the request
            // context, and it uses only local values.
            var refreshResult = await onDemandRefreshService.RefreshData(
                resource.Connection,
                primaryMeasureGroups,
                companyId: null,
                trigger: new OnDemandTriggerDetails(resource.Name.Value, userProvider.User.Name)).ConfigureAwait(false);

            onDemandRefreshActivity.Complete();

            // Reduces the three-way refresh outcome to one flat status: failed evaluation, a
            // processing failure mapped reason by reason, or success. A processing reason with no
            // case here throws ArgumentOutOfRangeException, so a new reason needs a new case.
            var processResult = refreshResult.Match<OnDemandRefreshProcessResult>(
                failedEvaluation => OnDemandRefreshProcessResult.FailedEvaluation,
                failedProcessing => failedProcessing.FailureReason switch
                {
                    Pelvazo.Query.ModelLinking.RefreshFailedProcessingReason.TimedOut => OnDemandRefreshProcessResult.TimedOut,
                    Pelvazo.Query.ModelLinking.RefreshFailedProcessingReason.AlreadyProcessing => OnDemandRefreshProcessResult.AlreadyProcessing,
                    Pelvazo.Query.ModelLinking.RefreshFailedProcessingReason.MissingModel => OnDemandRefreshProcessResult.MissingModel,
                    Pelvazo.Query.ModelLinking.RefreshFailedProcessingReason.UnpublishedModel => OnDemandRefreshProcessResult.UnpublishedModel,
                    Pelvazo.Query.ModelLinking.RefreshFailedProcessingReason.Failed => OnDemandRefreshProcessResult.Failed,
                    Pelvazo.Query.ModelLinking.RefreshFailedProcessingReason.Cancelled => OnDemandRefreshProcessResult.Cancelled,
                    _ => throw new ArgumentOutOfRangeException(nameof(failedProcessing.FailureReason))
                },
                successful => OnDemandRefreshProcessResult.Succeeded);

            return JsonNetResult.CreateForTypeScript(processResult);
        }

        /// <summary>
        /// Checks whether the on-demand refresh license is valid or suspended.
        /// </summary>
        public JsonNetResult<OnDemandRefreshLicenseStatus> EvaluateOnDemandRefreshLicense()
        {
            return JsonNetResult.CreateForTypeScript(onDemandRefreshLicenseEvaluator.GetOnDemandRefreshLicenseStatus());
        }

        /// <summary>
        /// Forces a full round-trip through the resource JSON model on this controller instance and publishes
        /// the resulting definition to the analysis view state.
        /// </summary>
        public void ApplyRoundTrippedJson()
        {
            // Only Analysis resources can be serialized here. Any other cell set type reaches the
            // InvalidOperationException below.
            var analysis = resource as GarmeFen.Resources.CellSets.Analysis;
            if (analysis is null)
            {
                throw new InvalidOperationException("Round-tripping through the resource JSON model in memory is only supported for analysis resources.");
            }

            var serializedOriginal = AnalysisConverter.ToSerializedAnalysis(analysis);
            // The same serialized analysis is passed as both arguments to FixPatchedModel.
            var serializedPatched = copilotModelPatcher.FixPatchedModel(serializedOriginal, serializedOriginal);

            // The patched model goes only into the view state. The resource field itself is not
            // reassigned here.
            analysisCopilotTools.UpdateAnalysisInViewState(viewState, serializedPatched);
        }

        /// <summary>
        /// Gets the current copilot description for this analysis.
        /// </summary>
        public JsonNetResult<ResourceCopilotOptions> CopilotOptions()
        {
            // Returns only the default-culture value of the description. The result is built with
            // the JsonNetResult constructor, not the CreateClean or CreateForTypeScript factories.
            return new JsonNetResult<ResourceCopilotOptions>(new ResourceCopilotOptions(resource.Properties.CopilotDescription.DefaultCultureValue));
        }

        /// <summary>
        /// Updates this analysis's copilot description.
        /// </summary>
        public void UpdateAiDescription([FromJsonNetBody] CopilotDescriptionUpdateRequest update)
        {
            // Only the default-culture value is compared. If the stored value is "Sales" and the
            // request sends "Sales", nothing changes and the resource stays saved. A different
            // text replaces the whole LocalizableString.
            if (resource.Properties.CopilotDescription.DefaultCultureValue != update.Description)
            {
                resource.Properties.CopilotDescription = new LocalizableString(update.Description);
                // Runs only when the text actually changed, so sending the same description never
                // flags the resource as unsaved.
                resource.MarkAsUnsaved();
            }
        }

        /// <summary>
        /// Builds a snapshot for one paging rectangle. DrillThroughCellSet resources get a
        /// DrillThroughCellSetSnapshot; every other resource gets a plain CellSetSnapshot.
        /// </summary>
        private CellSetSnapshot CreateSnapshot(IPagingRectangle page)
        {
            return resource is DrillThroughCellSet 
                       ? new DrillThroughCellSetSnapshot(resource, page)
                       : new CellSetSnapshot(resource, page);
        }
    }
}
