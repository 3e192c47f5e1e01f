/*
 * Names each column a calendar date table can carry. Unset is the first member, so it is the
 * enum's zero and default value.
 */
using System;

namespace ObmeDor.Core.Date.Columns
{
    public enum CalendarColumnType
    {
        Unset,
        Date,
        DayOfWeek,
        IsWeekday,
        StartOfDay,
        EndOfDay,
        Year,
        DayOfYear,
        Semester,
        SemesterOfYear,
        Quarter,
        QuarterOfYear,
        DayOfQuarter,
        MonthOfQuarter,
        Month,
        MonthOfYear,
        DayOfMonth,
        Week,
        WeekOfYear
    }
}
