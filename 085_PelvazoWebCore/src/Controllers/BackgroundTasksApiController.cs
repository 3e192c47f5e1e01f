/*
 * Read-only endpoints over background tasks, marked SystemAdministratorsOnly and run with session
 * state disabled. Tasks returns JSON summaries for recent and active tasks. Log returns one task's
 * log as a file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.Web.SessionState;
using GarmeFen.Core.BackgroundTasks;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Models.BackgroundTasks;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;

namespace Pelvazo.Web.Core.Controllers;

[PelvazoRoute(AllowAnonymous = true)]
[SystemAdministratorsOnly]
[SessionState(SessionStateBehavior.Disabled)]
public class BackgroundTasksApiController : Controller
{
    private readonly IBackgroundTaskApiSummaryModelBuilder _taskSummaryModelBuilder;
    private readonly ITaskLogBuilder _taskLogBuilder;
    private readonly IBackgroundTaskRepository _taskRepository;
    /// <summary>
    /// A shared zero-byte plain-text result, returned when the task id matches no task. An unknown
    /// id therefore gives an empty download instead of an error.
    /// </summary>
    private static readonly FileContentResult EmptyFile = new(Array.Empty<byte>(), "text/plain");

    public BackgroundTasksApiController(
        IBackgroundTaskApiSummaryModelBuilder taskSummaryModelBuilder,
        ITaskLogBuilder taskLogBuilder,
        IBackgroundTaskRepository taskRepository)
    {
        _taskSummaryModelBuilder = taskSummaryModelBuilder;
        _taskLogBuilder = taskLogBuilder;
        _taskRepository = taskRepository;
    }

    /// <summary>
    /// days defaults to 7 and is passed with the LastDaysAndActive range type, so the result covers
    /// tasks from the last days plus active ones.
    /// </summary>
    public JsonNetResult<List<BackgroundTaskApiSummaryModel>> Tasks(int days = 7) =>
        JsonNetResult.Create(_taskRepository
            .GetTasks(new(TaskTimeRangeType.LastDaysAndActive, days))
            .Select(_taskSummaryModelBuilder.Build)
            .ToList());

    [HttpGet]
    public FileResult Log(Guid taskId) =>
        _taskRepository[new TaskId(taskId)] is { } task
            ? _taskLogBuilder.Build(task)
            : EmptyFile;
}
