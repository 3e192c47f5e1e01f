/*
 * Sends a process notification for a work item with a task status.
 */
using GarmeFen.Core.BackgroundTasks;

namespace ObmeDor.UI.Processing;

public interface IModelProcessEmailWorker
{
    void SendProcessNotification(ModelProcessWorkItem item, GarmeFen.Core.BackgroundTasks.TaskStatus status);
}
