/*
 * Each report starts from the IRemoteModelInfoBuilder info for a model and its process tasks. That
 * info is then rebuilt as a ProcessRunInfo, with the extra fields and a completion time per task.
 * The background task repository is read once per call and grouped by source id, so the all-models
 * call shares one lookup across every model of every organization. Both public methods run
 * synchronously and return completed tasks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Processing;
using ObmeDor.UI.Resources;
using Pelvazo.Collections;

namespace ObmeDor.UI.Controllers;

/// <summary>
/// The process run reports of the models (ProcessRunInfoReporter, RemoteModelProcessApiController): what the older
/// <see cref="RemoteModelInfoBuilder"/> describes of a model and its process tasks (the repository's default range,
/// the last 24 hours), with the model's database name, its last known warehouse size and its compatibility mode.
/// The warehouse server type stays empty: the model's server isn't read here.
/// </summary>
[SingleInstance(As = new[] { typeof(IProcessRunInfoBuilder) })]
public class ProcessRunInfoBuilder : IProcessRunInfoBuilder
{
    private readonly IRemoteModelInfoBuilder remoteModelInfoBuilder;
    private readonly IFindPublishedModelResource publishedModelResourceFinder;
    private readonly IInsecureResourceService insecureResourceService;
    private readonly IOrganizations organizations;
    private readonly IBackgroundTaskRepository taskRepository;

    public ProcessRunInfoBuilder(IRemoteModelInfoBuilder remoteModelInfoBuilder, IFindPublishedModelResource publishedModelResourceFinder,
        IInsecureResourceService insecureResourceService, IOrganizations organizations, IBackgroundTaskRepository taskRepository)
    {
        this.remoteModelInfoBuilder = remoteModelInfoBuilder;
        this.publishedModelResourceFinder = publishedModelResourceFinder;
        this.insecureResourceService = insecureResourceService;
        this.organizations = organizations;
        this.taskRepository = taskRepository;
    }

    // Loads the model by id and builds a task lookup just for this call.
    public Task<ProcessRunInfo> CreateProcessRunInfo(Guid modelResourceId, CancellationToken cancellationToken) =>
        Task.FromResult(Create(insecureResourceService.GetForWrite<ModelResource>(modelResourceId), ModelProcessTasks()));

    public Task<IReadOnlyList<ProcessRunInfo>> CreateAllProcessRunInfos(CancellationToken cancellationToken)
    {
        // Built once here and shared by all models, instead of one repository read per model.
        var tasks = ModelProcessTasks();
        IReadOnlyList<ProcessRunInfo> infos = organizations.AllOrganizations
            .SelectMany(organization => insecureResourceService.SearchAllResources(organization.TypedId, ResourceTypeFilter.For<ModelResource>()))
            .OfType<ModelResource>()
            .Select(model => Create(model, tasks))
            .ToList();
        return Task.FromResult(infos);
    }

    // Grouped by SourceId, which is matched against the model's id. A model without tasks gets an
    // empty group, since an ILookup returns an empty sequence for a missing key.
    private ILookup<Guid, ModelProcessTask> ModelProcessTasks() =>
        taskRepository.GetTasks(new TaskTimeRange()).OfType<ModelProcessTask>().ToLookup(task => task.SourceId);

    private ProcessRunInfo Create(ModelResource model, ILookup<Guid, ModelProcessTask> tasks)
    {
        // Listed once because the tasks are used twice, by the info builder and by the Zip below,
        // and must be in the same order for both.
        var modelTasks = tasks[model.Id].ToList();
        var info = remoteModelInfoBuilder.CreateRemoteModelInfo(model, modelTasks);
        // Null when the model isn't published or has no warehouse info.
        var lastKnownSizeKb = publishedModelResourceFinder.GetPublishedModelResource(model).OrNull()?.WarehouseInfo?.LastKnownSize;

        // Zip pairs each task info with its task by position and stops at the shorter list. A
        // task's time is the first one set among its end, start, deferred and queued times. The
        // last known size is divided by 1024, so 5120 gives 5, and null stays null.
        return new ProcessRunInfo(
            info.ModelResourceId,
            info.ModelName,
            null,
            model.Data.Name.Database?.Value,
            info.SolutionMetadata,
            info.LastProcessedTime,
            info.EnabledDataSources,
            info.Tasks.Zip(modelTasks, (taskInfo, task) => new ProcessTaskInfo(taskInfo.TaskId, taskInfo.StartTime, taskInfo.EndTime,
                taskInfo.Status, task.EndTime ?? task.StartTime ?? task.DeferredTime ?? task.QueuedTime, taskInfo.Trigger,
                taskInfo.ProcessConfiguration, taskInfo.ProcessConfigurationName, taskInfo.FailureReasons, taskInfo.ErrorCategories)).ToList(),
            info.FolderPath,
            lastKnownSizeKb / 1024,
            model.Data.ProcessOptions.CompatibilityMode?.ToString());
    }
}
