using GarmeFen.Core.BackgroundTasks;
using TaskStatus = GarmeFen.Core.BackgroundTasks.TaskStatus;

namespace ObmeDor.UI.Controllers;

/// <summary>
/// Details about a process run
/// </summary>
public record ProcessTaskInfo(
    Guid TaskId,
    DateTime? StartTime,
    DateTime? EndTime,
    TaskStatus Status,
    DateTime? LastStateChangeTime,
    string? Trigger,
    Guid? ProcessConfiguration,
    string? ProcessConfigurationName,
    IReadOnlyList<string>? FailureReasons,
    IReadOnlyList<string>? ErrorCategories);
