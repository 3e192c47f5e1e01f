/*
 * Technical process log per task: add records, read them by TaskId, delete by age in batches, or
 * delete old tasks of one resource Guid.
 */
using System;
using GarmeFen.Core.BackgroundTasks;

namespace GarmeFen.Core.Persistence.Sql
{
    public interface ITechnicalProcessLogRepository
    {
        void Add(TechnicalProcessRecord record);
	    TechnicalProcessRecords ForTask(TaskId taskId);
        int DeleteOlderThan(int technicalProcessLogAgeDays, int batchSize);
        int DeleteOldTasks(Guid resourceId);
    }
}
