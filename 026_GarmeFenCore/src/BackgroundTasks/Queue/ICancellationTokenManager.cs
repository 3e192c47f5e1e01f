namespace GarmeFen.Core.BackgroundTasks.Queue
{
	/// <summary>
	/// Cancellation tokens of the running tasks, by task id.
	/// </summary>
	public interface ICancellationTokenManager
	{
		CancellationTokenContext GetOrCreateTaskToken(TaskId taskId);
		void CancelTask(TaskId taskId);
		bool HasTaskToken(TaskId taskId);
		bool HasBeenCancelled(TaskId taskId);
	}
}
