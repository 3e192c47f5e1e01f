using System.Collections.Generic;

namespace GarmeFen.Core.BackgroundTasks.Messaging
{
	/// <summary>
	/// The tasks' message logs.
	/// </summary>
	public interface IMessageRepository
	{
		TaskMessageRecords ForTask(TaskId taskId);

		/// <summary>The message logs of the tasks whose messages change their status within the time range.</summary>
		IEnumerable<TaskMessageRecords> MutatingMessageRecordsForTime(TaskTimeRange timeRange);

		/// <summary>Deletes at most batchSize messages older than the given days; returns how many were deleted.</summary>
		int DeleteOlderThan(int taskLogAgeDays, int batchSize);
	}
}
