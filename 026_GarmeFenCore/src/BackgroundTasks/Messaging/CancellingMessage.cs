/*
 * Log message that marks an unfinished task as cancelling; the timestamp is ignored and a
 * completed task stays unchanged.
 */
namespace GarmeFen.Core.BackgroundTasks.Messaging
{
	public class CancellingMessage : ILogMessage, 
	                                 IStatusMessage<ITask>
	{
		public void UpdateStatus(ITask task, System.DateTime timestamp)
		{
			if (!task.IsComplete())
			{
				task.MarkAsCancelling();
			}
		}

		public string Text
		{
			get { return BackgroundTasksMessageText.Message_TaskCancelling; }
		}
	}
}
