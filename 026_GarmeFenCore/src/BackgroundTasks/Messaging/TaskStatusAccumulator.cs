using System;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.BackgroundTasks.Messaging
{
	[SingleInstance(As = new []{typeof(ITaskStatusAccumulator)})]
	public class TaskStatusAccumulator : ITaskStatusAccumulator
	{
		public ITask HandleMessageRecord(TaskId taskId, MessageRecord record, ITask task)
		{
			switch (record.Message)
			{
				// A task message always builds a new task, replacing any task passed in.
				case ITaskMessage message:
					return message.CreateTask(taskId, record.Timestamp);
				// Status messages that arrive before any task exists are ignored.
				case IStatusMessage statusMessage when task != null:
					// dynamic picks the IStatusMessage<T> at runtime so the task can be cast to
					// the T it expects; a task of another type makes the cast throw.
					UpdateTask(task, (dynamic) statusMessage, record.Timestamp);
					return task;
				default:
					return task;
			}
		}

		private static void UpdateTask<T>(ITask task, IStatusMessage<T> statusMessage, DateTime timestamp) 
			where T : class, ITask
		{
			// this is a bit hacky but I don't see a cleaner way to do this right now
			if (task != null)
			{
				statusMessage.UpdateStatus((T) task, timestamp);
			}
		}
	}
}
