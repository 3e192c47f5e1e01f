/*
 * Backs the background task screens. It serves draining-mode state, resource and task summaries as
 * JSON, downloadable logs and progress attempts, and it handles cancellation through the work bus.
 * Every per-task endpoint resolves its task through GetTask, which reads the secure task
 * repository and logs a warning when the id is unknown. Log files are produced by passing the log
 * builder call as a delegate to the download notifier's NotifyAfter.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Mvc;
using Serilog;
using Pelvazo.Attributes;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.BackgroundTasks.Queue;
using Pelvazo.Web.Core.Models.BackgroundTasks;
using Pelvazo.Web.Core.Mvc;

namespace Pelvazo.Web.Core.Controllers;

[TypeScriptService]
public class BackgroundTasksController : Controller
{
    private readonly IActionResourceModelBuilder _actionResourceModelBuilder;
    private readonly ITaskListSummaryModelBuilder _taskSummaryModelBuilder;
    private readonly ITaskLogBuilder _taskLogBuilder;
    private readonly IWorkBus _workBus;
    private readonly IDownloadNotifier _downloadNotifier;
    private readonly IDrainingModeManager _drainingModeManager;
    private readonly ISecureTaskRepository _repository;
    private readonly ILogger _logger;
    /// <summary>
    /// A zero-byte plain-text file returned by the three log endpoints when the task id is unknown.
    /// </summary>
    private static readonly FileContentResult EmptyFile = new(Array.Empty<byte>(), "text/plain");

    public BackgroundTasksController(
        IActionResourceModelBuilder actionResourceModelBuilder,
        ITaskListSummaryModelBuilder taskSummaryModelBuilder,
        ITaskLogBuilder taskLogBuilder,
        IWorkBus workBus,
        IDownloadNotifier downloadNotifier,
        IDrainingModeManager drainingModeManager,
        ISecureTaskRepository repository,
        ILogger logger)
    {
        _actionResourceModelBuilder = actionResourceModelBuilder;
        _taskSummaryModelBuilder = taskSummaryModelBuilder;
        _taskLogBuilder = taskLogBuilder;
        _workBus = workBus;
        _downloadNotifier = downloadNotifier;
        _drainingModeManager = drainingModeManager;
        _repository = repository;
        _logger = logger;
    }

    public JsonNetResult<bool> IsDrainingModeOn() =>
        JsonNetResult.Create(_drainingModeManager.IsDrainingModeEnabled());

    public JsonNetResult<List<BackgroundTaskResourceModel>> LoadResources() =>
        JsonNetResult.Create(_actionResourceModelBuilder.Build().ToList());

    /// <summary>
    /// Passes the range type and period count straight to the summary builder. The list is built
    /// once so it can be counted for the debug log and then returned.
    /// </summary>
    public JsonNetResult<List<BackgroundTaskSummaryModel>> LoadTasks(
        TaskTimeRangeType timeRangeType,
        int lastTimePeriods)
    {
        var taskSummariesList = _taskSummaryModelBuilder
            .Build(new(timeRangeType, lastTimePeriods))
            .ToList();

        _logger.ForContext("LastTimePeriods", lastTimePeriods)
            .ForContext("TaskTimeRangeType", timeRangeType)
            .Debug("Returning summary of {Count} background tasks", taskSummariesList.Count);

        return JsonNetResult.Create(taskSummariesList);
    }

    [HttpGet]
    public FileResult Log(Guid taskId)
    {
        // Returns the empty file instead of throwing. GetTask has already logged the warning.
        if (!GetTask(taskId, out var task))
            return EmptyFile;

        var file = _downloadNotifier.NotifyAfter(() => _taskLogBuilder.Build(task));

        return file;
    }

    [HttpGet]
    public FileResult TechnicalProcessLog(Guid taskId)
    {
        if (!GetTask(taskId, out var task))
            return EmptyFile;

        // Same flow as Log, but builds the technical process log.
        var file = _downloadNotifier.NotifyAfter(() => _taskLogBuilder.BuildTechnicalProcessLog(task));

        return file;
    }

    [HttpGet]
    public FileResult SimpleProcessLog(Guid taskId)
    {
        if (!GetTask(taskId, out var task))
            return EmptyFile;

        // Same flow as Log, but builds the simple task log.
        var file = _downloadNotifier.NotifyAfter(() => _taskLogBuilder.BuildSimpleTaskLog(task));

        return file;
    }

    [HttpGet]
    public JsonNetResult<IEnumerable<TaskAttempt>> GetJobProgressViewModel(Guid taskId) =>
        JsonNetResult.CreateForClient(
            GetTask(taskId, out var task)
                ? _taskLogBuilder.GetJobProgressViewModel(task)
                : Enumerable.Empty<TaskAttempt>());

    /// <summary>
    /// Cancellation goes to the work bus by task id. No repository lookup happens first, so the id
    /// is not checked here.
    /// </summary>
    public async Task Cancel(Guid taskId) =>
        await _workBus.Cancel(new TaskId(taskId));

    public async Task CancelAll() =>
        await _workBus.CancelAll();

    /// <summary>
    /// Looks up the task and reports whether it exists. NotNullWhen(true) lets callers use task
    /// without a further null check after a true result.
    /// </summary>
    private bool GetTask(Guid taskId, [NotNullWhen(true)] out ITask? task)
    {
        task = _repository[new TaskId(taskId)];

        if (task is null)
            _logger.Warning("No log found for {TaskId}", taskId);

        return task is not null;
    }
}
