/*
 * Builds tasks on demand from stored message records rather than holding them. Records for a time
 * range, or for a single task id, are fetched and passed through the task builder. The repository
 * is read-only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.BackgroundTasks.Messaging;
using Pelvazo.Collections;

namespace GarmeFen.Core.BackgroundTasks;

public class RebuildingTaskRepository : IBackgroundTaskRepository
{
    private IMessageRepository messages;
    private IBackgroundTaskBuilder taskBuilder;

    public RebuildingTaskRepository(IMessageRepository messages, IBackgroundTaskBuilder taskBuilder)
    {
        this.messages = messages;
        this.taskBuilder = taskBuilder;
    }

    public IEnumerable<ITask> GetTasks(TaskTimeRange timeRange)
    {
        if (timeRange == null)
            throw new ArgumentNullException(nameof(timeRange));

        // ToList runs the message query and the builds once, here, rather than again on each
        // enumeration by the caller.
        return messages.MutatingMessageRecordsForTime(timeRange)
            .Select(taskBuilder.Build)
            .Values()
            .ToList();
    }

    /// <summary>
    /// Builds from all messages for the id; OrNull turns a missing build result into null.
    /// </summary>
    public ITask? this[TaskId taskId] => taskBuilder.Build(messages.ForTask(taskId)).OrNull();
}
