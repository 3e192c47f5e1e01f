using System;

namespace GarmeFen.Core.BackgroundTasks.Queue;

/// <summary>
/// A unit of work held on the work queue: the task it runs as, the id that conflicting items
/// share (stored as the queue row's resource id), its kind, and the snapshot written to the log.
/// </summary>
public interface IWorkItem
{
    TaskId TaskId { get; }

    Guid ConflictId { get; }

    WorkItemType WorkItemType { get; }

    IWorkItemLogInfo LogInfo { get; }
}
