/*
 * Registers the library's ActivityLogger as a singleton built over the composite
 * IActivityLogRepository, so every logged record reaches both the SignalR and SQL stores.
 */
using Autofac.AttributeExtensions;
using Pelvazo.ActivityLogging;

namespace GarmeFen.Portal.Helpers;

[SingleInstance(As = [typeof(IActivityLogger)])]
public class ActivityLoggerWrapper : IActivityLogger
{
	readonly IActivityLogger _inner;

	public ActivityLoggerWrapper(IActivityLogRepository activityLogRepository)
	{
		_inner = new ActivityLogger(activityLogRepository);
	}

	public void Log(TimedActivityRecord timedActivityRecord) => _inner.Log(timedActivityRecord);
}
