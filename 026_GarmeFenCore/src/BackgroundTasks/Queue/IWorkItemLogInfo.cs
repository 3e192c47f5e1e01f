namespace GarmeFen.Core.BackgroundTasks.Queue;

/// <summary>
/// Marks the log snapshot a work item writes in place of itself.
/// </summary>
public interface IWorkItemLogInfo
{
}
