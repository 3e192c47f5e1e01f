/*
 * Builds interval schedules from fixed defaults: an interval of 15, midnight for both times, and
 * the zone found for the injected default time zone.
 */
using NodaTime;
using GarmeFen.Core.Settings.New;

namespace ObmeDor.Core.DomainModel
{
    public class IntervalScheduleFactory
    {
        private const int DefaultInterval = 15;
        private static readonly LocalTime DefaultTime = LocalTime.Midnight;
        private DefaultTimeZone defaultTimeZone;

        public IntervalScheduleFactory(DefaultTimeZone defaultTimeZone)
        {
            this.defaultTimeZone = defaultTimeZone;
        }

        /// <summary>
        /// GetZoneOrNull returns null for an id that Tzdb does not know, so the schedule can
        /// receive a null zone.
        /// </summary>
        public IntervalSchedule Create() => new IntervalSchedule(DefaultInterval, DefaultTime, DefaultTime, DateTimeZoneProviders.Tzdb.GetZoneOrNull(defaultTimeZone));
    }
}
