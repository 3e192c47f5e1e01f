using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence.Sql;

namespace GarmeFen.Core.BackgroundTasks.Messaging
{
    /// <summary>
    /// Records each message a task's messenger sends onto the task in the writable task repository: the task message
    /// makes the task, status messages update it (<see cref="ITaskStatusAccumulator"/>); observers are told of the
    /// task's change.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IMessageHandler) })]
    public class TaskRepositoryMessageHandler(
        IWritableBackgroundTaskRepository tasks,
        ITaskStatusAccumulator accumulator,
        ITaskStatusNotifier notifier) : IMessageHandler
    {
        public void Handle(TaskId taskId, MessageRecord messageRecord)
        {
            var task = accumulator.HandleMessageRecord(taskId, messageRecord, tasks[taskId]);
            if (task == null)
            {
                return;
            }

            tasks[taskId] = task;
            notifier.TaskUpdated(task);
        }
    }

    /// <summary>
    /// Adds each message a task's messenger sends to the task's stored message log, from which the tasks are rebuilt.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IMessageHandler) })]
    public class MessageLogMessageHandler(ISqlMessageRepository messages) : IMessageHandler
    {
        public void Handle(TaskId taskId, MessageRecord messageRecord) => messages.Add(taskId, messageRecord);
    }
}
