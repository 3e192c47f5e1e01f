/*
 * Builds a default daily schedule with all seven weekdays enabled and a 09:00 run time, in the
 * zone found for the configured default time zone.
 */
using System.Collections;
using NodaTime;
using NodaTime.Extensions;
using GarmeFen.Core.Settings.New;

namespace ObmeDor.Core.DomainModel
{
    public class DailyScheduleFactory
    {
        private readonly DefaultTimeZone _defaultTimeZone;

        public DailyScheduleFactory(DefaultTimeZone defaultTimeZone)
        {
            _defaultTimeZone = defaultTimeZone;
        }

        public DailySchedule Create()
        {
            var enabledDaysOfWeek = new BitArray(7, true);
            var timeOfDay = new LocalTime(9, 0);
            // GetZoneOrNull gives null for an id not in the TZDB, and that null goes straight into
            // the schedule.
            var timeZone = DateTimeZoneProviders.Tzdb.GetZoneOrNull(_defaultTimeZone);

            return new DailySchedule(enabledDaysOfWeek, timeOfDay, timeZone);
        }
    }
}
