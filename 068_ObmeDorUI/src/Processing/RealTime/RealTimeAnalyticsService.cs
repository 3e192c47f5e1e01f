/*
 * Checks whether a cube's model can be refreshed in real time, and runs that refresh.
 * RealTimeAnalyticsService resolves the connection to a model id and reads the published model's
 * real-time analysis info. From it, each pipeline in the data lineage of the selected measure
 * groups is classed as supported, unsupported or skipped. RefreshData turns that classification
 * into either a failed evaluation or a list of pipelines for RealTimeProcessor. RealTimeProcessor
 * enqueues an incremental model process work item for those pipelines, then waits for the task to
 * finish or for a timeout, whichever comes first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.BackgroundTasks.Messaging;
using GarmeFen.Core.BackgroundTasks.Queue;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.DataSource.Schema;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using Pelvazo.Query.ModelLinking;
using Pelvazo.Serialization;
using Pelvazo.Utilities;
using TaskStatus = GarmeFen.Core.BackgroundTasks.TaskStatus;

namespace ObmeDor.UI.Processing.RealTime
{
    /// <summary>
    /// Autofac registers this service only as IRealTimeAnalyticsService and creates a new instance
    /// for each dependency that resolves it.
    /// </summary>
    [InstancePerDependency(As = new[]{typeof(IRealTimeAnalyticsService)})]
    internal class RealTimeAnalyticsService : IRealTimeAnalyticsService
    {
        // Maps a cube connection to the model id that every public method starts from.
        private readonly ICubeToIdFinder _cubeToIdFinder;
        private readonly ModelResourceLocator _modelResourceLocator;
        private readonly RealTimeProcessor _realTimeProcessor;
        // Used only to build the lookup from pipeline id to pipeline resource id.
        private readonly IInsecureResourceService _insecureResourceService;

        public RealTimeAnalyticsService(ICubeToIdFinder cubeToIdFinder, ModelResourceLocator modelResourceLocator, RealTimeProcessor realTimeProcessor, IInsecureResourceService insecureResourceService)
        {
            _cubeToIdFinder = cubeToIdFinder;
            _modelResourceLocator = modelResourceLocator;
            _realTimeProcessor = realTimeProcessor;
            _insecureResourceService = insecureResourceService;
        }


        // Returns true when at least one pipeline used by any measure group supports real time;
        // skipped and unsupported pipelines count as false. The result is null when the chain
        // yields no list, for example when the analysis info version is not 2.
        public bool? HasRealTimeSupportedPipelines(
            ICubeConnectionInfo connection)
        {
            var unprocessableReasonList = _cubeToIdFinder.GetModelId(connection)
                .SafeStruct(_modelResourceLocator.GetPublishedModelResource)
                .Safe(pmr => RetrieveRealTimePipelines(mg => true, pmr));

            return unprocessableReasonList?.Any(support => support.RealtimeSupport.Match(
                    supportsRealTime => true,
                    doesNotSupportRealTime => false,
                    skipsRealTime => false
                ));
        }
        
        // Reports support per pipeline for the named measure groups, matching names
        // case-insensitively. Each result pairs the pipeline's display name with its pipeline
        // resource id, looked up by the pipeline's domain id.
        public IEnumerable<RealTimePipelineResults>? RetrieveRealTimeSupport(ICubeConnectionInfo connection, IReadOnlyList<string> measureGroupNames)
        {
            var modelId = _cubeToIdFinder.GetModelId(connection);

            var publishedModelResource = modelId.SafeStruct(_modelResourceLocator.GetPublishedModelResource);
            // Resource properties are fetched separately because the pipeline resource ids come
            // from a descendant search under the model resource, not from the published model.
            var resourceProperties = modelId.SafeStruct(_modelResourceLocator.GetModelResourceProperties);

            var unprocessableReasonList = publishedModelResource
                .Safe(pmr => RetrieveRealTimePipelines(mg => measureGroupNames.Contains(mg.Name, StringComparer.OrdinalIgnoreCase), pmr));

            if (unprocessableReasonList == null)
                return null;

            var lookup = resourceProperties.Safe(GetPipelineLookup);

            return unprocessableReasonList.Select(p =>
            {
                var titleId = p.DisplayName;
                // The domain id is converted to Guid to key the lookup; if the lookup is null or
                // lacks the id, the result carries a null resource id.
                var modelPipelineId = lookup?.Get((Guid)p.PipelineId);
                return new RealTimePipelineResults(titleId,modelPipelineId, p.RealtimeSupport);

            });

        }

        // Either resource missing gives ModelUnavailable, and an analysis info version other than
        // 2 gives ModelNotPublished. Otherwise the selected pipelines are processed. A null
        // processor result means success.
        public async Task<IRefreshResult> RefreshData(ICubeConnectionInfo connection, IReadOnlyList<string> measureGroupNames, string? companyId)
        {
            var modelId = _cubeToIdFinder.GetModelId(connection);
            var modelResource = modelId.SafeStruct(_modelResourceLocator.GetModelResource);
            var publishedModelResource = modelId.SafeStruct(_modelResourceLocator.GetPublishedModelResource);

            if (modelResource == null || publishedModelResource == null)
                return new FailedProcessing(RefreshFailedProcessingReason.ModelUnavailable);

            // Here measure group names are matched with the default Contains comparison, not the
            // case-insensitive comparer used in RetrieveRealTimeSupport.
            var unprocessableReasonList = RetrieveRealTimePipelines(mg => measureGroupNames.Contains(mg.Name), publishedModelResource);
            if (unprocessableReasonList == null)
                return new FailedProcessing(RefreshFailedProcessingReason.ModelNotPublished);

            // With the switch off, a single unsupported pipeline stops the whole refresh before
            // any work is enqueued. With it on, this check is bypassed.
            if (!ModellerSwitch.RefreshAnyAnalytic.Enabled)
            {
                var hasUnprocessable = unprocessableReasonList.Any(r => r.IsUnsupported);
                if (hasUnprocessable)
                    return CreateFailedEvaluation(unprocessableReasonList);
            }

            // Supported pipelines are always sent, unsupported ones only when the switch is on,
            // and skipped ones never. If no measure group matches, an empty list is still passed
            // to the processor.
            var failedProcessingNullable = await _realTimeProcessor.QuickProcessPipelines(unprocessableReasonList.Where(r => r.RealtimeSupport.Match(
                supportsRealTime => true,
                doesNotSupportRealTime => ModellerSwitch.RefreshAnyAnalytic.Enabled,
                skipsRealTime => false
            )).Select(r => r.PipelineId).ToList(), companyId, modelResource);

            return failedProcessingNullable is null ? new SuccessfulRefresh() : new FailedProcessing(failedProcessingNullable.Value);
        }

        // Returns null unless the analysis info exists with version 2. The lineages of all
        // selected measure groups are merged with Distinct, so a pipeline shared by two groups
        // appears once.
        private static List<PipelineRealTimeSupport>? RetrieveRealTimePipelines(
            Func<RealTimeAnalysisMeasureGroupInfo, bool> measureGroupSelector,
            PublishedModelResource publishedModelResource)
        {
            var analysisInfo = publishedModelResource.RealTimeAnalysisInfo;
            var version = analysisInfo?.Version;
            if (version != 2)
                return null;

            // Indexes every published pipeline by domain id; a duplicate DomainId makes
            // ToDictionary throw ArgumentException.
            var realTimeLookUp = analysisInfo.Pipelines.ToDictionary(
                p => p.DomainId,
                SupportsRealTime
            );

            var realTimePipelines = analysisInfo.MeasureGroups
                .Where(measureGroupSelector)
                .SelectMany(mg => mg.DataLineage)
                .Distinct()
                .Select(dependency =>
                {
                    // A lineage entry with no matching pipeline means the published analysis info
                    // is inconsistent, so the refresh is aborted with an exception rather than
                    // partially evaluated.
                    if (!realTimeLookUp.TryGetValue(dependency, out var treePipeline))
                        throw new RealTimeAnalysisUnpublishedException();
                    return treePipeline;
                })
                .ToList();

            return realTimePipelines;
        }

        // Converts a published pipeline entry into its support variant, carrying the unsupported
        // or skip reason where present. An unknown Result value throws
        // ArgumentOutOfRangeException.
        private static PipelineRealTimeSupport SupportsRealTime(RealTimeAnalysisPipelineInfo pipelineInfo)
        {
            var pipelineId = new DomainObjectId(pipelineInfo.DomainId);
            var displayName = pipelineInfo.DisplayName;

            var support = pipelineInfo.Result switch
            {
                RealTimeSupportResult.Unsupported => (IRealTimeSupport)new DoesNotSupportRealTime(
                    pipelineInfo.UnsupportedReason),
                RealTimeSupportResult.Skipped => new SkipsRealTime(pipelineInfo.SkipReason),
                RealTimeSupportResult.Supported => new SupportsRealTime(),
                _ => throw new ArgumentOutOfRangeException(nameof(pipelineInfo.Result))
            };

            return new PipelineRealTimeSupport(pipelineId, displayName, support);
        }

        // Only unsupported pipelines contribute an entry of display name and localized reason;
        // supported and skipped ones map to null and are dropped by NotNull.
        private static FailedEvaluation CreateFailedEvaluation(List<PipelineRealTimeSupport> pipelines)
        {
            var reasonDecriptions = pipelines.Select(r =>
                    r.RealtimeSupport.Match<(string title, string reason)?>(
                        supportsRealTime => null,
                        doesNotSupportRealTime => (r.DisplayName, doesNotSupportRealTime.Reason.GetLocalized()),
                        skipsRealTime => null)
                ).NotNull().ToList();
            return new FailedEvaluation(reasonDecriptions);
        }

        // Maps each pipeline resource's PipelineId from its extended properties to the resource's
        // own Id. Two resources with the same PipelineId make ToDictionary throw.
        private IReadOnlyDictionary<Guid, Guid> GetPipelineLookup(ResourceProperties modelResource)
        {
            return _insecureResourceService.SearchDescendantResourceProperties(modelResource.Id,
                    ResourceTypeFilter.For<PipelineResource>()).ToDictionary(
                    pr =>
                        pr.ExtendedProperties.OfTypeOrDefault<PipelineResourceProperties>().PipelineId,
                    pr => pr.Id);
        }
    }

    /// <summary>
    /// Thrown when a measure group's lineage names a pipeline missing from the published analysis
    /// info.
    /// </summary>
    public class RealTimeAnalysisUnpublishedException : Exception
    {
        public RealTimeAnalysisUnpublishedException() : base("Published model is out of date. Republish the model")
        {
        }
    }

    internal class RealTimeProcessor
    {
        private readonly IUserProvider _userProvider;
        private readonly IModelProcessEnqueuer _enqueuer;
        private readonly IWorkBus _workBus;
        private readonly IModelProcessWorkItemFactory _modelProcessWorkItemFactory;
        private readonly ITaskStatusNotifier _taskStatusNotifier;
        /// <summary>
        /// Wraps the number of minutes the processor waits before cancelling the task and reporting
        /// TimeExpired.
        /// </summary>
        private readonly RealTimeProcessingTimeoutMinutes _timeoutMinutes;

        public RealTimeProcessor(
            IUserProvider userProvider,
            IModelProcessEnqueuer enqueuer,
            IWorkBus workBus,
            IModelProcessWorkItemFactory modelProcessWorkItemFactory,
            ITaskStatusNotifier taskStatusNotifier,
            RealTimeProcessingTimeoutMinutes timeoutMinutes)
        {
            _userProvider = userProvider;
            _enqueuer = enqueuer;
            _workBus = workBus;
            _modelProcessWorkItemFactory = modelProcessWorkItemFactory;
            _taskStatusNotifier = taskStatusNotifier;
            _timeoutMinutes = timeoutMinutes;
        }

        /// <summary>
        /// Enqueues the work item first and then waits on its task id. A null result means the task
        /// completed.
        /// </summary>
        public async Task<RefreshFailedProcessingReason?> QuickProcessPipelines(
            IReadOnlyList<DomainObjectId> pipelines,
            string? companyId,
            IModelResource modelResource)
        {
            var workItem = StartProcessingModel(pipelines, companyId, modelResource);

            return await AwaitQueuedProcess(workItem);
        }

        /// <summary>
        /// Races a status observer against a delay; one token source lets the winner cancel the
        /// loser.
        /// </summary>
        private async Task<RefreshFailedProcessingReason?> AwaitQueuedProcess(ModelProcessWorkItem workItem)
        {
            var cts = new CancellationTokenSource();

            async Task<RefreshFailedProcessingReason?> ProcessCompleteSignal()
            {
                // Takes the first status notification for this work item's task whose status is
                // finished, and ignores all other tasks.
                var task = await _taskStatusNotifier.Observe()
                    .Where(task => task.Id == workItem.TaskId && task.Status.IsFinished())
                    .FirstAsync()
                    .ToTask(cts.Token);
                // Cancelled maps to Cancelled and ErrorOccurred to ProcessingFailed. Completed and
                // any other finished status return null, which is treated as success.
                return task.Status switch
                {
                    TaskStatus.Cancelled => RefreshFailedProcessingReason.Cancelled,
                    TaskStatus.ErrorOccurred => RefreshFailedProcessingReason.ProcessingFailed,
                    TaskStatus.Completed => null,
                    _ => null
                };
            }

            async Task<RefreshFailedProcessingReason?> TimeoutSignal()
            {
                // With a configured value of 5, the delay is five minutes. Cancelling the token
                // ends the delay early, so no Cancel call is sent.
                await Task.Delay(TimeSpan.FromMinutes(_timeoutMinutes.Value), cts.Token);
                // signal a cancellation to say don't waste worker resources
                await _workBus.Cancel(workItem.TaskId);
                return RefreshFailedProcessingReason.TimeExpired;
            }

            // Both signals start here; WhenAny returns whichever task finishes first.
            var completed = await Task.WhenAny(ProcessCompleteSignal(), TimeoutSignal());

            // Stops the losing signal: the pending delay or the status subscription.
            cts.Cancel();

            // Unwraps the winner's result; an exception thrown inside the winning signal surfaces
            // here.
            return await completed;
        }

        /// <summary>
        /// The work item is built for the current user with the title "Real time process", then
        /// enqueued under the model's default-culture name. It is returned so its TaskId can be
        /// watched.
        /// </summary>
        private ModelProcessWorkItem StartProcessingModel(IReadOnlyList<DomainObjectId> pipelines, string? companyId, IModelResource modelResource)
        {
            var workItem = _modelProcessWorkItemFactory.CreateModelProcessWorkItem(modelResource.Id,
                CreateQuickProcessConfiguration(modelResource, pipelines, companyId), _userProvider.User,
                "Real time process", false);
            _enqueuer.Enqueue(workItem, modelResource.Name.DefaultCultureValue);
            return workItem;
        }

        /// <summary>
        /// Builds an incremental load limited to the given pipelines, with no scripts and no
        /// cluster backend ids. The parallel materialize limits are copied from the model's own
        /// process options.
        /// </summary>
        private static ModelProcessConfiguration CreateQuickProcessConfiguration(IModelResource modelResource, IReadOnlyList<DomainObjectId> pipelines, string? companyId)
        {
            // A company id such as "X" becomes a one-element company list with
            // SelectedCompaniesOnly true. A null id gives an empty list with SelectedCompaniesOnly
            // false.
            return new ModelProcessConfiguration(
                ClearLogicalStorage: false,
                LowMemoryImport: false,
                ImportAndProcessFacts: true,
                DoProcess: true,
                ReprocessFact: false,
                PublishInternalResultTables: true,
                ProcessResult: true,
                ResetResult: true,
                UseAdvancedScripting: false,
                AutoMergePartitions: false,
                LoadType: ProcessDataLoadType.Incremental,
                MaxParallelMaterializeResult: modelResource.Data.ProcessOptions.MaxParallelMaterializeResult,
                MaxParallelMaterializeSource: modelResource.Data.ProcessOptions.MaxParallelMaterializeSource,
                Pipelines: pipelines,
                ScriptsPreProcess: false,
                Scripts: Array.Empty<ProcessScriptId>(),
                CloseArtifactsAfterProcess: false,
                ClusterBackendIds: Array.Empty<DomainObjectId>(),
                DoBackend: true,
                Companies: companyId is null ? Array.Empty<CompanyValue>() : new List<CompanyValue>{new(companyId)},
                SelectedCompaniesOnly: companyId is not null,
                SelfSignal: false,
                SaveResultSample: false
            );
        }


    }
}
