/*
 * Bit flags for time periods. Each single period is a distinct power of two, so periods combine
 * with bitwise OR; None is 0.
 */
using System;

namespace ObmeDor.Core.Date
{
    [Flags]
    public enum TimePeriods
    {
        None = 0,
        Year = 1,
        Semester = 2,
        Quarter = 4,
        Month = 8,
        Week = 16,
        Date = 32,
        /// <summary>
        /// Equals 45 (1+4+8+32), leaving out Semester and Week; YearWeekDate is 49 and All is 63.
        /// </summary>
        YearQuarterMonthDate = Year | Quarter | Month | Date,
        YearWeekDate = Year | Week | Date,
        All = Year | Semester | Quarter | Month | Week | Date
    }
}
