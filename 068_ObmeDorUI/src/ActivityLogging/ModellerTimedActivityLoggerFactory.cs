using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.ActivityLogging;

namespace ObmeDor.UI.ActivityLogging
{
    /// <summary>
    /// Logs a modeller activity (a processing job, a validation run) to the portal's activity log:
    /// the record is started when the activity is created and written when the returned object is
    /// disposed. The activity's details are read then, so what the job added while it ran (its result,
    /// its failure reasons) is logged; start and end times come from the time provider when it has them.
    /// </summary>
    public class ModellerTimedActivityLoggerFactory : IModellerTimedActivityLoggerFactory
    {
        private readonly IActivityLogger _activityLogger;
        private readonly IEnumerable<IActivityLogInfoSetter> _infoSetters;

        public ModellerTimedActivityLoggerFactory(IActivityLogger activityLogger, IEnumerable<IActivityLogInfoSetter> infoSetters)
        {
            _activityLogger = activityLogger;
            _infoSetters = infoSetters;
        }

        public IDisposable Create(IActivity activity, IActivityTimeProvider timeProvider)
        {
            var record = new TimedActivityRecord { Task = activity.Name };
            foreach (var setter in _infoSetters)
            {
                setter.Set(record);
            }

            // The activity's own user wins over the request's (a background job runs as its user).
            if (activity.User != null)
            {
                record.UserName = activity.User.Name;
            }

            return new ModellerTimedActivity(record, activity, timeProvider, _activityLogger);
        }

        private sealed class ModellerTimedActivity : IDisposable
        {
            private readonly TimedActivityRecord _record;
            private readonly IActivity _activity;
            private readonly IActivityTimeProvider _timeProvider;
            private readonly IActivityLogger _logger;
            private readonly DateTimeOffset _created = DateTimeOffset.Now;
            private bool _ended;

            public ModellerTimedActivity(TimedActivityRecord record, IActivity activity, IActivityTimeProvider timeProvider, IActivityLogger logger)
            {
                _record = record;
                _activity = activity;
                _timeProvider = timeProvider;
                _logger = logger;
            }

            public void Dispose()
            {
                if (_ended)
                {
                    return;
                }

                _ended = true;
                var start = _timeProvider.StartTime is { } startTime ? new DateTimeOffset(startTime) : _created;
                var end = _timeProvider.EndTime is { } endTime ? new DateTimeOffset(endTime) : DateTimeOffset.Now;
                _record.StartTime = start;
                _record.EndTime = end;
                _record.Duration = (end - start).TotalMilliseconds;
                _record.Details = ActivityDetailsText.Render(_activity.Details);
                _logger.Log(_record);
            }
        }
    }
}
