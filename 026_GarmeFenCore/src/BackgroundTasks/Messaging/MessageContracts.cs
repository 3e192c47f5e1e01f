// Messages of background tasks (written from their callers: TaskStatusAccumulator, the log formatter of 085, the
// publication status messages of 030 and the processing messages of 068): a message with a log line, a message that
// creates the task it belongs to, and a message that updates the status of a task of type T.
using System;

namespace GarmeFen.Core.BackgroundTasks.Messaging
{
	/// <summary>A message written to the task's log as one line of text.</summary>
	public interface ILogMessage
	{
		string Text { get; }
	}

	/// <summary>A message that creates the task it belongs to, once the queue gives it an id and a queued time.</summary>
	public interface ITaskMessage
	{
		ITask CreateTask(TaskId id, DateTime queuedTime);
	}

	/// <summary>A message that updates the status of a task.</summary>
	public interface IStatusMessage
	{
	}

	/// <summary>A message that updates the status of a task of type <typeparamref name="T"/>.</summary>
	public interface IStatusMessage<T> : IStatusMessage
	{
		void UpdateStatus(T task, DateTime timestamp);
	}
}
