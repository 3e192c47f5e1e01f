/*
 * Serves the Excel add-in's request to process a model and wait for the result. ProcessModel
 * builds a cube connection from either a stored OLAP resource or a server id plus database, maps
 * it to a model resource, and checks that the model is a solution whose staging rows fit its
 * limit. It then enqueues a quick process for the solution's pipelines and races a success
 * notification for that task against the request's timeout. Each failed check returns its own
 * ProcessResult at once, and nothing is enqueued.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Results;
using Serilog;
using SerilogTracing;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.BackgroundTasks.Messaging;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Processing;
using ObmeDor.UI.Resources;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;

namespace ObmeDor.UI.ExcelAddIn
{
    /// <summary>
    /// Request body: the cube is picked by ResourceId when that resolves, otherwise by
    /// QueryConnection. TimeoutSeconds bounds only how long the call waits, since nothing here
    /// cancels the enqueued work.
    /// </summary>
    public class ProcessModelRequest
    {
        public required Guid? ResourceId { get; init; }

        public required QueryConnection? QueryConnection { get; init; }
        
        public required float TimeoutSeconds { get; init; }
    }

    public class QueryConnection
    {
        public required Guid ModelServerId { get; init; }

        public required string Database { get; init; }
    }

    [PelvazoRoute(AllowApiUser = true, MicrosoftAppAuth = true)]
    [SessionState(System.Web.SessionState.SessionStateBehavior.Disabled)]
    public class ProcessQueryApiController : Controller
    {
        private readonly IUserProvider _userProvider;
        private readonly IUserResourceService _resourceService;
        private readonly IModelProcessEnqueuer _enqueuer;
        private readonly IModelProcessWorkItemFactory _modelProcessWorkItemFactory;
        private readonly ICubeToModelResourceLocator _cubeToModelResourceLocator;
        private readonly ITaskStatusNotifier _taskStatusNotifier;
        private readonly IAllAnalysisServicesConnectionProvider _connectionProvider;
        private readonly ICubeConnectionInfoFactory _cubeConnectionInfoFactory;
        private readonly ISolutionProcessParametersProvider _solutionProcessParametersProvider;
        private readonly StagingTableRowCounter _stagingTableRowCounter;
        private readonly ILogger _logger;

        public ProcessQueryApiController(
            IUserProvider userProvider,
            IUserResourceService resourceService,
            IModelProcessEnqueuer enqueuer,
            IModelProcessWorkItemFactory modelProcessWorkItemFactory,
            ICubeToModelResourceLocator cubeToModelResourceLocator,
            ITaskStatusNotifier taskStatusNotifier,
            IAllAnalysisServicesConnectionProvider connectionProvider,
            ICubeConnectionInfoFactory cubeConnectionInfoFactory,
            ISolutionProcessParametersProvider solutionProcessParametersProvider,
            StagingTableRowCounter stagingTableRowCounter,
            ILogger logger)
        {
            _userProvider = userProvider;
            _resourceService = resourceService;
            _enqueuer = enqueuer;
            _modelProcessWorkItemFactory = modelProcessWorkItemFactory;
            _cubeToModelResourceLocator = cubeToModelResourceLocator;
            _taskStatusNotifier = taskStatusNotifier;
            _connectionProvider = connectionProvider;
            _cubeConnectionInfoFactory = cubeConnectionInfoFactory;
            _solutionProcessParametersProvider = solutionProcessParametersProvider;
            _stagingTableRowCounter = stagingTableRowCounter;
            _logger = logger;
        }

        public async Task<JsonNetResult<ProcessResultResponse>> ProcessModel(ProcessModelRequest request)
        {
            using var activity = _logger.StartActivity("Process model from Excel");

            var connection = GetConnection(request);
            var modelResource = connection is null
                ? null
                : _cubeToModelResourceLocator.GetModelResource(connection);

            // Reached both when no connection could be built and when the connection maps to no
            // model resource; the caller sees NoModel in either case.
            if (modelResource is null)
            {
                _logger.Warning("Failed to find model resource");
                return JsonNetResult.Create(new ProcessResultResponse(ProcessResult.NoModel));
            }

            var processParams = _solutionProcessParametersProvider.GetPipelinesForSolution(modelResource.Properties);
            // A null result means the model is not a solution, so there are no pipelines or row
            // limit to use.
            if (processParams == null)
            {
                _logger.Warning("Model is not a solution");
                return JsonNetResult.Create(new ProcessResultResponse(ProcessResult.UnsupportedModel));
            }

            var rowCount = _stagingTableRowCounter.GetRowCount(processParams.Pipelines, modelResource, CancellationToken.None);
            // Only a count strictly above the limit is rejected: with RowLimit 1000, a count of
            // 1000 proceeds and 1001 returns TooManyRows. Counting runs with
            // CancellationToken.None, so it is not stopped if the client disconnects.
            if (rowCount > processParams.RowLimit)
            {
                _logger.Warning("Too many staging rows to process, {Actual} exceeds {Limit}", rowCount, processParams.RowLimit);
                return JsonNetResult.Create(new ProcessResultResponse(ProcessResult.TooManyRows));
            }
            

            // Enqueueing happens before the wait begins, and the returned work item supplies the
            // TaskId that AwaitQueuedProcess watches for.
            var workItem = StartProcessingModel(processParams.Pipelines, modelResource);
            activity.AddProperty("ModelResource", workItem.ModelId);
            var result = await AwaitQueuedProcess(workItem, TimeSpan.FromSeconds(request.TimeoutSeconds));

            // A timeout is only reported back to the caller; the queued processing carries on.
            if (result == ProcessResult.TimedOut)
            {
                _logger.Warning("Timed out waiting for process model to complete after {Timeout}", request.TimeoutSeconds);
            }

            return JsonNetResult.Create(new ProcessResultResponse(result));
        }

        private ICubeConnectionInfo? GetConnection(ProcessModelRequest request)
        {
            // Because of the ?? operator, the query connection is used only when the resource-id
            // path gives null, for example when the id names no readable OLAP resource.
            return request.ResourceId.SafeStruct(GetConnectionFromResource)
                ?? request.QueryConnection.Safe(GetConnectionFromQueryConnection);
        }

        private ICubeConnectionInfo? GetConnectionFromResource(Guid resourceId)
        {
            var resource = _resourceService.GetForRead<OlapResource>(resourceId);
            return resource?.Connection;
        }

        private ICubeConnectionInfo? GetConnectionFromQueryConnection(QueryConnection queryConnection)
        {
            var serverInfo = _connectionProvider.GetServerConnectionInfo(queryConnection.ModelServerId);
            if (serverInfo is null)
            {
                return null;
            }

            return serverInfo.Safe(server => _cubeConnectionInfoFactory.CreateCubeConnectionInfo(server, queryConnection.Database, queryConnection.Database));
        }

        /// <summary>
        /// Races two tasks that share one CancellationTokenSource. Whichever finishes first wins,
        /// the token then cancels the other, and awaiting the winner returns its ProcessResult.
        /// Only a Succeeded status for this work item's TaskId counts, so a task that ends in any
        /// other status leaves the wait running until it returns TimedOut.
        /// </summary>
        private async Task<ProcessResult> AwaitQueuedProcess(ModelProcessWorkItem workItem, TimeSpan timeout)
        {
            var cts = new CancellationTokenSource();

            var result = await Task.WhenAny(AwaitWorkItem(), AwaitTimeout());
            // Cancels the losing task. Its cancellation is never awaited, so it cannot turn the
            // winner's result into an exception.
            cts.Cancel();
            return await result;

            async Task<ProcessResult> AwaitWorkItem()
            {
                await _taskStatusNotifier.Observe().Where(task => task.Id == workItem.TaskId && task.Status == GarmeFen.Core.BackgroundTasks.TaskStatus.Succeeded)
                                         .FirstAsync()
                                         .ToTask(cts.Token);
                return ProcessResult.Completed;
            }

            async Task<ProcessResult> AwaitTimeout()
            {
                // A zero timeout finishes at once, so the result is TimedOut unless success had
                // already been seen.
                await Task.Delay(timeout, cts.Token);
                return ProcessResult.TimedOut;
            }
        }

        /// <summary>
        /// Builds the quick configuration, creates the work item for the current user with an Excel
        /// client-tools trigger, and enqueues it under the model's default-culture name.
        /// </summary>
        private ModelProcessWorkItem StartProcessingModel(IReadOnlyList<IPipelineResource> pipelines, ModelResource modelResource)
        {
            var modelProcessConfiguration = CreateQuickProcessConfiguration(modelResource, pipelines);
            var workItem = _modelProcessWorkItemFactory.CreateModelProcessWorkItem(modelResource.Id, modelProcessConfiguration, _userProvider.User, TriggerInfo.ClientTools("Excel action"));
            _enqueuer.Enqueue(workItem, modelResource.Name.DefaultCultureValue);
            return workItem;
        }

        /// <summary>
        /// Beyond what the inner comment lists, the parallel materialization limits are copied from
        /// the model's own process options. Only the given pipelines are selected, no data scripts
        /// run, every data source and company is included, and warehouse maintenance and reorganize
        /// are off.
        /// </summary>
        private static ModelProcessConfiguration CreateQuickProcessConfiguration(ModelResource model, IReadOnlyList<IPipelineResource> pipelines)
        {
            // This version's process options, as the on-demand refresh's quick process: the given
            // pipelines' warehouse and cube, no source load, no publishing or backup, default loads.
            return new ModelProcessConfiguration(
                PublishWarehouse: false,
                PublishCube: false,
                ProcessWarehouse: true,
                MigrateSourceData: false,
                SkipPreviouslyMigratedPipelines: false,
                MaterializeResult: true,
                ExcludeDependencies: true,
                ProcessCube: true,
                ProcessCubeOffline: false,
                BackupCube: false,
                ProcessDataLoadType: ObmeDor.Core.IncrementalLoad.ProcessDataLoadType.Default,

                MaxParallelMaterializeResult: model.Data.ProcessOptions.MaxParallelMaterializeResult,
                MaxParallelMaterializeSource: model.Data.ProcessOptions.MaxParallelMaterializeSource,

                SelectedPipelineIds: pipelines.Select(p => p.Data.Id).ToList(),
                AllPipelinesSelected: false,
                SelectedDataScriptIds: Array.Empty<ObmeDor.Core.DomainModel.Processing.Scripts.ProcessScriptId>(),
                AllDataScriptsSelected: false,
                SelectedDataSourceIds: Array.Empty<ObmeDor.Core.DomainModel.DomainObjectId>(),
                AllDataSourcesSelected: true,
                SelectedCompanies: Array.Empty<ObmeDor.DataSource.Schema.CompanyValue>(),
                AllCompaniesSelected: true,
                RunWarehouseMaintenance: false,
                Reorganize: false
            );
        }
    }
}
