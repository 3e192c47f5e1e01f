/*
 * Task message log: records are added per TaskId, read back per task, gathered for a TaskTimeRange
 * with a list of excluded task ids, and deleted by age in batches of batchSize.
 */
using System.Collections.Generic;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.BackgroundTasks.Messaging;

namespace GarmeFen.Core.Persistence.Sql
{
    public interface ISqlMessageRepository
    {
        void Add(TaskId taskId, MessageRecord record);
        TaskMessageRecords ForTask(TaskId taskId);
        IEnumerable<TaskMessageRecords> MutatingMessageRecordsForTime(TaskTimeRange timeRange, IReadOnlyList<TaskId> excludedTaskIds);
        int DeleteOlderThan(int taskLogAgeDays, int batchSize);
    }
}
