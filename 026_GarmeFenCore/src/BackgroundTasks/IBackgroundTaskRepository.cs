using System.Collections.Generic;

namespace GarmeFen.Core.BackgroundTasks;

/// <summary>
/// Background tasks by id (null for an unknown id) and by the time range they ended in.
/// </summary>
public interface IBackgroundTaskRepository
{
    ITask? this[TaskId taskId] { get; }

    IEnumerable<ITask> GetTasks(TaskTimeRange timeRange);
}

/// <summary>A task repository the tasks are written into as their messages come in.</summary>
public interface IWritableBackgroundTaskRepository : IBackgroundTaskRepository
{
    new ITask? this[TaskId taskId] { get; set; }
}

/// <summary>Gives the writable repository in use (the cached one).</summary>
public interface IWritableBackgroundTaskRepositoryProvider
{
    IWritableBackgroundTaskRepository Get();
}
