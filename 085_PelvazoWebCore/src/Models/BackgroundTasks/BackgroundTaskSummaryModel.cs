/*
 * Immutable summary of one background task for display: identity, trigger text, current and
 * previous status with timing, attempt count, source name and icon, and failure reasons.
 */
namespace Pelvazo.Web.Core.Models.BackgroundTasks;

using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Core.BackgroundTasks;
using TaskStatus = GarmeFen.Core.BackgroundTasks.TaskStatus;

[UsedInTypeScript]
public record BackgroundTaskSummaryModel(
    Guid Id,
    Guid SourceId,
    string TriggerCaption,
    TaskStatus Status,
    bool IsFinished,
    long StatusDurationMilliseconds,
    TaskStatus? PreviousStatus,
    int? Attempts,
    string SourceName,
    ContentPath IconContentPath,
    DateTime StatusStartTime,
    IReadOnlyList<TaskFailureReasonViewModel> FailureReasons
);
