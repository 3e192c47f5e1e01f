/*
 * Immutable record with value equality holding a status's duration and start time; PreviousStatus
 * is null unless supplied.
 */
using System;
namespace GarmeFen.Core.BackgroundTasks;

public record StatusTimeDetails(TimeSpan StatusDuration, DateTime StatusStartTime, TaskStatus? PreviousStatus = null);
