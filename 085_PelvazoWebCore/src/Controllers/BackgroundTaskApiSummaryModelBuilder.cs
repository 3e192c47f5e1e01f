/*
 * Maps a background task onto the API summary model. The display name comes from current resource
 * properties when they are available, and the running time is measured against the injected clock.
 * All times are written with the "u" universal sortable format.
 */
using System;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Resources;
using Pelvazo.Text;
using Pelvazo.Time;

namespace Pelvazo.Web.Core.Controllers;

public class BackgroundTaskApiSummaryModelBuilder : IBackgroundTaskApiSummaryModelBuilder
{
    private readonly IInsecureResourceService _insecureResourceService;
    private readonly IClock _clock;

    public BackgroundTaskApiSummaryModelBuilder(IInsecureResourceService insecureResourceService, IClock clock)
    {
        _insecureResourceService = insecureResourceService;
        _clock = clock;
    }

    public BackgroundTaskApiSummaryModel Build(ITask task) =>
        new()
        {
            Id = task.Id,
            SourceId = task.SourceId,
            SourceName = GetSourceName(task) + " " + task.ResourceTypeName,
            TriggerCaption = BuildTriggerCaption(task),
            Status = task.Status,
            RunningSeconds = (int)GetTaskDuration(task).TotalSeconds,
            StartTime = task.StartTime?.ToString("u"),
            QueuedTime = task.QueuedTime.ToString("u"),
            DeferredTime = task.DeferredTime?.ToString("u") ?? "",
            EndTime = task.EndTime?.ToString("u")
        };

    /// <summary>
    /// Joins trigger and options with a newline when both are present. Otherwise it returns
    /// whichever one has a value, or an empty string.
    /// </summary>
    private static string BuildTriggerCaption(ITask task) =>
        task.TriggerOptions.IsNullOrEmpty()
            ? task.Trigger ?? string.Empty
            : task.Trigger.IsNullOrEmpty()
                ? task.TriggerOptions ?? string.Empty
                : task.Trigger + Environment.NewLine + task.TriggerOptions;

    /// <summary>
    /// Prefers the current resource name from the resource service. It falls back to the name
    /// stored on the task when no properties are found for the source id.
    /// </summary>
    private string GetSourceName(ITask task) =>
        _insecureResourceService.GetResourceProperties(task.SourceId) is { } resourceProperties
            ? resourceProperties.Name.Value
            : task.SourceName;

    /// <summary>
    /// This is zero until the task starts. While the task runs, the end point is the clock's
    /// current UTC time, so a task started 90 seconds ago reports 90.
    /// </summary>
    private TimeSpan GetTaskDuration(ITask task) =>
        task.StartTime is null
            ? TimeSpan.Zero
            : (task.EndTime ?? _clock.UtcNow) - task.StartTime.Value;
}
