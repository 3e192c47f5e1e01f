/*
 * A flat summary of one background task for API clients, with its times held as preformatted
 * strings.
 */
using System;
using GarmeFen.Core.BackgroundTasks;
using TaskStatus = GarmeFen.Core.BackgroundTasks.TaskStatus;

namespace Pelvazo.Web.Core.Controllers;

public class BackgroundTaskApiSummaryModel
{
    public Guid Id { get; set; }
    public Guid SourceId { get; set; }
    public string TriggerCaption { get; set; } = null!;
    public TaskStatus Status { get; set; }
    public int RunningSeconds { get; set; }
    public string SourceName { get; set; } = null!;
    public string? StartTime { get; set; }
    public string? QueuedTime { get; set; }
    /// <summary>
    /// The builder sets this to an empty string, not null, when the task has no deferred time.
    /// </summary>
    public string? DeferredTime { get; set; }
    public string? EndTime { get; set; }
}
