using System;

namespace ObmeDor.UI.ActivityLogging
{
    /// <summary>
    /// For an activity that keeps no times of its own: the activity logger times it from creation to
    /// disposal.
    /// </summary>
    public class DefaultActivityTimeProvider : IActivityTimeProvider
    {
        public DateTime? StartTime => null;

        public DateTime? EndTime => null;
    }
}
