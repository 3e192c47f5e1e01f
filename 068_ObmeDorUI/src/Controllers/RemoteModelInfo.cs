/*
 * Immutable records describing a remote model, with each model carrying a list of its background
 * task runs.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.BackgroundTasks;
using ObmeDor.UI.Resources;
using TaskStatus = GarmeFen.Core.BackgroundTasks.TaskStatus;

namespace ObmeDor.UI.Controllers {
    /// <summary>
    /// Start and end times are nullable, as is the process configuration id.
    /// </summary>
    public record RemoteModelTaskInfo(
        Guid TaskId,
        DateTime? StartTime,
        DateTime? EndTime,
        TaskStatus Status,
        string Trigger,
        Guid? ProcessConfiguration,
        string ProcessConfigurationName,
        IReadOnlyList<string> FailureReasons,
        IReadOnlyList<string> ErrorCategories);

    /// <summary>
    /// Record equality compares the list members by reference, so two instances holding equal but
    /// separate lists are not equal.
    /// </summary>
    public record RemoteModelInfo (
        Guid ModelResourceId,
        string ModelName,
        SolutionMetadata? SolutionMetadata, 
        DateTime? LastProcessedTime, 
        IReadOnlyList<string> EnabledDataSources,
        IReadOnlyList<RemoteModelTaskInfo> Tasks,
        string FolderPath);
}
