/*
 * Starts a quick, narrowed model process for chosen pipelines and waits for it to end or to time
 * out. QuickProcessPipelines builds and enqueues a work item, then AwaitQueuedProcess races a
 * watch on the task status stream against a delay taken from the timeout setting. The first of the
 * two to finish decides the result: null on success, otherwise a reason. On timeout the queued
 * task is cancelled through the work bus.
 */
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.BackgroundTasks.Messaging;
using GarmeFen.Core.BackgroundTasks.Queue;
using GarmeFen.Core.Security;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Resources;
using Pelvazo.Query.ModelLinking;
using Pelvazo.Text;
using TaskStatus = GarmeFen.Core.BackgroundTasks.TaskStatus;

namespace ObmeDor.UI.Processing.OnDemandRefresh;

internal class OnDemandRefreshProcessor
{
    IUserProvider userProvider;
    IModelProcessEnqueuer enqueuer;
    IWorkBus workBus;
    IModelProcessWorkItemFactory modelProcessWorkItemFactory;
    ITaskStatusNotifier taskStatusNotifier;
    OnDemandRefreshProcessingTimeoutMinutes timeoutMinutes;

    public OnDemandRefreshProcessor(
        IUserProvider userProvider,
        IModelProcessEnqueuer enqueuer,
        IWorkBus workBus,
        IModelProcessWorkItemFactory modelProcessWorkItemFactory,
        ITaskStatusNotifier taskStatusNotifier,
        OnDemandRefreshProcessingTimeoutMinutes timeoutMinutes)
    {
        this.userProvider = userProvider;
        this.enqueuer = enqueuer;
        this.workBus = workBus;
        this.modelProcessWorkItemFactory = modelProcessWorkItemFactory;
        this.taskStatusNotifier = taskStatusNotifier;
        this.timeoutMinutes = timeoutMinutes;
    }

    /// <summary>
    /// Returns null when processing succeeded, otherwise the reason it did not. The work item is
    /// enqueued before waiting so that its TaskId is known to both racing tasks.
    /// </summary>
    public async Task<RefreshFailedProcessingReason?> QuickProcessPipelines(IReadOnlyList<DomainObjectId> pipelines,
                                                                            string companyId,
                                                                            IModelResource modelResource,
                                                                            OnDemandTriggerDetails trigger)
    {
        var mpwi = StartProcessingModel(pipelines, companyId, modelResource, trigger);
        return await AwaitQueuedProcess(mpwi);
    }

    async Task<RefreshFailedProcessingReason?> AwaitQueuedProcess(ModelProcessWorkItem workItem)
    {
        // Shared by both racing tasks, so one Cancel call stops whichever of them is still
        // running.
        var cts = new CancellationTokenSource();
        var completedTask = await Task.WhenAny(GetQueuedProcessTask(), GetTimoutTask());
        // Cancels the loser: it stops the delay once processing ends, or stops the status watch
        // once the timeout wins. Awaiting completedTask then yields that task's result or rethrows
        // its exception.
        cts.Cancel();
        return await completedTask;

        async Task<RefreshFailedProcessingReason?> GetQueuedProcessTask()
        {
            // Waits for the first status update for this work item's task that counts as finished.
            // Updates for other tasks, or in states that are not finished, are ignored.
            var finishedTask = await taskStatusNotifier.Observe()
                                                       .Where(task => task.Id == workItem.TaskId && task.Status.IsFinished())
                                                       .FirstAsync()
                                                       .ToTask(cts.Token);

            // Failed and Cancelled map to their reasons. Succeeded and any other finished status
            // give null, which QuickProcessPipelines returns as success.
            return finishedTask.Status switch
            {
                TaskStatus.Failed => RefreshFailedProcessingReason.Failed,
                TaskStatus.Cancelled => RefreshFailedProcessingReason.Cancelled,
                TaskStatus.Succeeded => null,
                _ => null,
            };
        }

        async Task<RefreshFailedProcessingReason?> GetTimoutTask()
        {
            // With the default of 10 this waits 10 minutes. If processing ends first, the token
            // cancels the delay and the work bus is never called.
            await Task.Delay(TimeSpan.FromMinutes(timeoutMinutes.Value), cts.Token);
            // Cancels the still-running task before TimedOut is reported.
            await workBus.Cancel(workItem.TaskId);
            return RefreshFailedProcessingReason.TimedOut;
        }
    }

    ModelProcessWorkItem StartProcessingModel(IReadOnlyList<DomainObjectId> pipelines,
                                              string companyId,
                                              IModelResource modelResource,
                                              OnDemandTriggerDetails trigger)
    {
        // Runs as the current user, with trigger text built from the analytic's name and the user
        // who asked for the refresh.
        var mpwi = modelProcessWorkItemFactory.CreateModelProcessWorkItem(modelResource.Id,
                                                                          CreateQuickProcessConfiguration(modelResource, pipelines, companyId),
                                                                          userProvider.User,
                                                                          TriggerInfo.FromAnalytic(OnDemandRefreshText.TriggerText_FromAnalytic.FormatWith(trigger.AnalyticsName, trigger.User)));

        // Enqueued under the model's default-culture name. The work item is returned so that its
        // TaskId can be watched.
        enqueuer.Enqueue(mpwi, modelResource.Name.DefaultCultureValue);
        return mpwi;
    }

    /// <summary>
    /// Processes the warehouse and cube for only the selected pipelines, without dependencies,
    /// scripts or publishing, and migrates all data sources with a quick load. Parallel limits come
    /// from the model's process options. A null companyId selects all companies with an empty list,
    /// while "42" gives a one-entry list with AllCompaniesSelected false.
    /// </summary>
    static ModelProcessConfiguration CreateQuickProcessConfiguration(IModelResource modelResource, IReadOnlyList<DomainObjectId> pipelines, string companyId) => new(
        PublishWarehouse: false,
        PublishCube: false,
        ProcessWarehouse: true,
        MigrateSourceData: true,
        SkipPreviouslyMigratedPipelines: false,
        MaterializeResult: true,
        ExcludeDependencies: true,
        ProcessCube: true,
        ProcessCubeOffline: false,
        BackupCube: false,
        ProcessDataLoadType: Core.IncrementalLoad.ProcessDataLoadType.Quick,
        MaxParallelMaterializeResult: modelResource.Data.ProcessOptions.MaxParallelMaterializeResult,
        MaxParallelMaterializeSource: modelResource.Data.ProcessOptions.MaxParallelMaterializeSource,
        SelectedPipelineIds: pipelines,
        AllPipelinesSelected: false,
        SelectedDataScriptIds: [],
        AllDataScriptsSelected: false,
        SelectedDataSourceIds: [],
        AllDataSourcesSelected: true,
        SelectedCompanies: companyId != null ? [new(companyId)] : [],
        AllCompaniesSelected: companyId == null,
        RunWarehouseMaintenance: false,
        Reorganize: false);
}
