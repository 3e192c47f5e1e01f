/*
 * Carries a target task status, plus optional failure contexts, to a ModelProcessTask.
 * UpdateStatus maps that status to the task's matching transition method with the given timestamp.
 * Queued and Cancelling only overwrite the task's status. Completed tasks and other statuses leave
 * the task unchanged.
 */
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.BackgroundTasks.Messaging;
using TaskStatus = GarmeFen.Core.BackgroundTasks.TaskStatus;

namespace ObmeDor.UI.Processing;

public class SetStatusMessage : IStatusMessage<ModelProcessTask>
{
    private readonly IReadOnlyList<ITaskFailureContext> _taskFailureContexts;
    private TaskStatus status;

    public SetStatusMessage(TaskStatus status, IEnumerable<ITaskFailureContext>? taskFailureContexts = null)
    {
        this.status = status;
        // The contexts are copied into a list once, and null becomes an empty list, so the Mark
        // methods never receive null.
        _taskFailureContexts = taskFailureContexts?.ToList() ?? [];
    }

    public void UpdateStatus(ModelProcessTask task, DateTime timestamp)
    {
        // A message that arrives after the task has completed is dropped, so it cannot reopen or
        // relabel a finished task.
        if (task.IsComplete())
        {
            return;
        }

        switch (status)
        {
            // Running applies only to a task that has not started or carries a deferred time; a
            // Running message for an already started, non-deferred task fails this guard and
            // reaches default.
            case TaskStatus.Running when task is { StartTime: null } or { DeferredTime: not null }:
                // Task was in Deferred state recently. Assume we are waiting another Task.
                // Update message will come for this Task if its state changes.
                task.MarkAsRunning(timestamp);

                break;
            case TaskStatus.Succeeded:
                // Success also passes the failure contexts, so a succeeded task can still record
                // failures.
                task.MarkAsSucceeded(timestamp, _taskFailureContexts);

                break;
            case TaskStatus.Cancelled:
                task.MarkAsCancelled(timestamp);

                break;
            case TaskStatus.Failed:
                task.MarkAsFailedForReasons(timestamp, _taskFailureContexts);

                break;
            case TaskStatus.Deferred:
                task.MarkAsDeferred(timestamp);

                break;
            // These two statuses are written directly, with no timestamp recorded on the task.
            case TaskStatus.Queued:
            case TaskStatus.Cancelling:
                task.Status = status;

                break;
            // Any other status, including Running that failed its guard, leaves the task
            // untouched.
            default:
                return;
        }
    }
}
