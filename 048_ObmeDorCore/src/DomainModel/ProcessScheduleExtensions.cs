/*
 * Gives schedules a match over their two concrete kinds, calling the daily or interval callback
 * based on runtime type.
 */
using System;
using Pelvazo.Attributes;

namespace ObmeDor.Core.DomainModel
{
    public static class ProcessScheduleExtensions
    {
        [Pure]
        public static T Match<T>(this IProcessSchedule schedule, [InstantHandle] Func<DailySchedule,T> daily, [InstantHandle] Func<IntervalSchedule,T> interval)
        {
            // Any other IProcessSchedule implementation, or null, falls to the default case and
            // throws ArgumentOutOfRangeException.
            switch (schedule)
            {
                case DailySchedule ds:
                    return daily(ds);
                case IntervalSchedule intervalSchedule:
                    return interval(intervalSchedule);
                default:
                    throw new ArgumentOutOfRangeException(nameof(schedule));
            }
        }
    }
}
