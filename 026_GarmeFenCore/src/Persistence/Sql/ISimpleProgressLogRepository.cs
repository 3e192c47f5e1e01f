/*
 * Adds SimpleRecord entries, reads them per task Guid, and deletes old ones in batches.
 */
using System;

namespace GarmeFen.Core.Persistence.Sql
{
	public interface ISimpleProgressLogRepository
	{
		void Add(SimpleRecord record);
		SimpleRecords ForTask(Guid taskId);
		int DeleteOlderThan(int taskLogAgeDays, int batchSize);
	}
}
