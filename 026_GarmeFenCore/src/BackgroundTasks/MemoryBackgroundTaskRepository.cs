/*
 * Holds tasks in a concurrent in-memory dictionary keyed by task id. The indexer stores a task or
 * replaces the one already under that id. GetTasks filters the stored tasks by end time, using a
 * range boundary computed from the injected clock.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Time;

namespace GarmeFen.Core.BackgroundTasks;

public class MemoryBackgroundTaskRepository : IWritableBackgroundTaskRepository
{
    private readonly ConcurrentDictionary<TaskId, ITask> _tasks = new();
    private readonly IClock _clock;

    public MemoryBackgroundTaskRepository(IClock clock)
    {
        _clock = clock ?? throw new ArgumentNullException(nameof(clock));
    }

    public ITask this[TaskId taskId]
    {
        get => _tasks.Get(taskId);
        [param: DisallowNull]
        set => _tasks[taskId] = value;
    }

    /// <summary>
    /// Tasks with no end time are always returned. A task with an end time is kept only when it
    /// ends at or after the range's earliest time for the current UTC time.
    /// </summary>
    public IEnumerable<ITask> GetTasks(TaskTimeRange timeRange) =>
        _tasks
            .Values
            .NotDefaultOrEmpty()
            .Where(
                t =>
                    t.EndTime is { } endTime
                        ? endTime >= timeRange.EarliestTime(_clock.UtcNow)
                        : true);
}
