/*
 * Names the two kinds of work item: model processing and queued publication.
 */
namespace GarmeFen.Core.BackgroundTasks.Queue;

public enum WorkItemType
{
    ModelProcess,
    QueuedPublication
}
