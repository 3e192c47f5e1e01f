/*
 * Returns an IDisposable for an activity paired with a provider of its start and end times.
 */
using System;

namespace ObmeDor.UI.ActivityLogging {
	public interface IModellerTimedActivityLoggerFactory {
        IDisposable Create(IActivity activity, IActivityTimeProvider timeProvider);
	}
}
