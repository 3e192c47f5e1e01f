/*
 * Fans each activity record out to two stores, a SignalR-backed one and a SQL-backed one, behind a
 * single repository interface. Reads and age-based deletes go only to the SQL store.
 */
using Autofac.AttributeExtensions;
using Pelvazo.ActivityLogging;
using GarmeFen.Core.Persistence.Sql;

namespace GarmeFen.Portal.Helpers;

[SingleInstance(As = [typeof(IActivityLogRepository)])]
public class ActivityLogRepository : IActivityLogRepository
{
	private ISqlActivityLogRepository _sqlRepository;
	private ISignalRActivityLogRepository _signalRRepository;

	public ActivityLogRepository(ISqlActivityLogRepository sqlRepository, ISignalRActivityLogRepository signalRRepository)
	{
		_sqlRepository = sqlRepository;
		_signalRRepository = signalRRepository;
	}

	public void Add(TimedActivityRecord timedActivityRecord)
	{
		// The SignalR store is written before the SQL store, so an exception from the first call
		// means the second is never reached.
		_signalRRepository.Add(timedActivityRecord);
		_sqlRepository.Add(timedActivityRecord);
	}

	public IEnumerable<TimedActivityRecord> All() => _sqlRepository.All();

	public int DeleteOlderThan(int activityLogAgeDays, int batchSize) => _sqlRepository.DeleteOlderThan(activityLogAgeDays, batchSize);
}
