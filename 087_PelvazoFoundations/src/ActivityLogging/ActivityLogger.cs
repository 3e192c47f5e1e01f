/*
 * Writes timed activity records to the activity log repository and rejects null in both the
 * constructor and Log.
 */
using System;

namespace Pelvazo.ActivityLogging
{
    /// <summary>Logs records by adding them to the repository.</summary>
    public class ActivityLogger : IActivityLogger
    {
        private readonly IActivityLogRepository _repository;

        public ActivityLogger(IActivityLogRepository repository)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
        }

        public void Log(TimedActivityRecord timedActivityRecord)
        {
            // The null check runs before the repository is touched, so a null record is never
            // added.
            if (timedActivityRecord == null) throw new ArgumentNullException(nameof(timedActivityRecord));
            _repository.Add(timedActivityRecord);
        }
    }
}
