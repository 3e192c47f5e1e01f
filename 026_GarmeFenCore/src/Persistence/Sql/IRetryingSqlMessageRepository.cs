/*
 * Has the same members as ISqlMessageRepository but does not inherit it, so an implementation of
 * one cannot be used where the other is asked for.
 */
using System.Collections.Generic;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.BackgroundTasks.Messaging;

namespace GarmeFen.Core.Persistence.Sql
{
	public interface IRetryingSqlMessageRepository
	{
		void Add(TaskId taskId, MessageRecord record);
		TaskMessageRecords ForTask(TaskId taskId);
		IEnumerable<TaskMessageRecords> MutatingMessageRecordsForTime(
			TaskTimeRange timeRange, IReadOnlyList<TaskId> excludedTaskIds);

		int DeleteOlderThan(int taskLogAgeDays, int batchSize);
	}
}
