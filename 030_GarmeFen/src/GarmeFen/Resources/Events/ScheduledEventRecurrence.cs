/*
 * Enums that describe a scheduled event's recurrence: month, how the range ends, pattern type,
 * week of month and a weekday bit set.
 */
using System;
using Pelvazo.Localization;

namespace GarmeFen.Resources.Events
{
    [LocalizableEnum(typeof(ScheduledEventsText))]
    public enum Month
    {
        /// <summary>
        /// None takes zero, so January is 1 and each month's value equals its calendar number, for
        /// example December is 12.
        /// </summary>
        None,
        January,
        February,
        March,
        April,
        May,
        June,
        July,
        August,
        September,
        October,
        November,
        December
    }

    public enum RecurrenceRange
    {
        NoEndDate,
        OccurrenceCount,
        EndByDate
    }

    public enum RecurrenceType
    {
        Daily,
        Weekly,
        WeeklyMonthly,
        NDayNMonthly,
        WeeklyYearly,
        DatedYearly,
    }

    [LocalizableEnum(typeof(ScheduledEventsText))]
    public enum WeekOfMonth
    {
        /// <summary>
        /// None is zero, so First is 1 and Last is 5.
        /// </summary>
        None,
        First,
        Second,
        Third,
        Forth,
        Last
    }

    /// <summary>
    /// Flags: Sunday is bit 0 (1) and Monday bit 1 (2) up to Saturday bit 6 (64), so Workdays is
    /// 2+4+8+16+32 = 62, WeekendDays is 64+1 = 65 and Everyday is 127.
    /// </summary>
    [Flags, LocalizableEnum(typeof(ScheduledEventsText))]
    public enum Weekdays
    {
        None = 0,
        Monday = 1 << 1,
        Tuesday = 1 << 2,
        Wednesday = 1 << 3,
        Thursday = 1 << 4,
        Friday = 1 << 5,
        Saturday = 1 << 6,
        Sunday = 1 << 0,
        Workdays = Monday | Tuesday | Wednesday | Thursday | Friday,
        WeekendDays = Saturday | Sunday,
        Everyday = WeekendDays | Workdays
    }
}
