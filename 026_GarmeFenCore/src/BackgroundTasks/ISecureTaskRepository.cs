namespace GarmeFen.Core.BackgroundTasks
{
    /// <summary>
    /// The background tasks as the current user may see them (085's task list and task
    /// controller read it; the administrator API reads the whole repository).
    /// </summary>
    public interface ISecureTaskRepository : IBackgroundTaskRepository
    {
    }
}
