/*
 * Contract for storing LongRunningQueryRecord entries, reading those from a given number of days
 * back, and deleting old ones in batches of a given size.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Persistence
{
    public interface ILongRunningCubeQueryRepository
    {
        IReadOnlyList<LongRunningQueryRecord> LongRunningQueriesSince(int daysAgo);
        void SetLongRunningQuery(LongRunningQueryRecord longRunningQueryRecord);
        int DeleteOlderThan(int daysOld, int batchSize);
    }
}
