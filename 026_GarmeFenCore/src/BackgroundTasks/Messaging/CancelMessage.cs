/*
 * Log message that moves an unfinished task to cancelled at the message's timestamp; a completed
 * task is left unchanged.
 */
namespace GarmeFen.Core.BackgroundTasks.Messaging
{
	public class CancelMessage : ILogMessage, 
	                             IStatusMessage<ITask>
	{
		public void UpdateStatus(ITask task, System.DateTime timestamp)
		{
			if (!task.IsComplete())
			{
				task.MarkAsCancelled(timestamp);
			}
		}

		public string Text
		{
			get { return BackgroundTasksMessageText.Message_TaskCancelled; }
		}
	}
}
