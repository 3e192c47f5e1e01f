/*
 * Stores TimedActivityRecord entries, returns all of them unfiltered, and deletes those older than
 * a day count in batches.
 */
using Pelvazo.ActivityLogging;

namespace GarmeFen.Core.Persistence.Sql
{
    public interface ISqlActivityLogRepository
    {
        void Add(TimedActivityRecord timedActivityRecord);

        System.Collections.Generic.IEnumerable<TimedActivityRecord> All();

		int DeleteOlderThan(int activityLogAgeDays, int batchSize);
	}
}
