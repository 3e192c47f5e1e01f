using System.Collections.Generic;

namespace GarmeFen.Core.BackgroundTasks.Messaging
{
	/// <summary>
	/// The messages logged for one task.
	/// </summary>
	public class TaskMessageRecords
	{
		public TaskMessageRecords(TaskId taskId, IReadOnlyList<MessageRecord> records)
		{
			TaskId = taskId;
			Records = records;
		}

		public TaskId TaskId { get; }

		public IReadOnlyList<MessageRecord> Records { get; }
	}
}
