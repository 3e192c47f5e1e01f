using System;
using NodaTime;

namespace Pelvazo.Olap.Query
{
    /// <summary>
    /// Captures an instant in time in the current environment. Allows us to freeze time for portions of the code, and is useful in testing. 
    /// </summary>
    public class CurrentQueryDateProvider : ICurrentQueryDateProvider
    {
        public DateTime CurrentDate(DateTimeZone zone)
        {
            // A current-date override in the user profile wins over the clock; otherwise the date
            // is today in the given zone, with the time dropped.
            return TodayFromUserProfile ?? SystemClock.Instance.GetCurrentInstant().InZone(zone).ToDateTimeUnspecified().Date;
        }

        private static DateTime? TodayFromUserProfile
        {
            get { return GarmeFen.Core.Security.Profile.CurrentOptions.CurrentDateOverride; }
        }
    }
}
