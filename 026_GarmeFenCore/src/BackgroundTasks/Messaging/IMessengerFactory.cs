namespace GarmeFen.Core.BackgroundTasks.Messaging
{
    /// <summary>
    /// Gives the messenger that reports a background task's messages (publications, model processing).
    /// </summary>
    public interface IMessengerFactory
    {
        IMessenger ForTask(TaskId taskId);
    }
}
