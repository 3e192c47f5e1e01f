/*
 * Twelve-month week-aligned fiscal calendar with a 4-4-5 pattern: each 13-week quarter gives four
 * weeks to its first and second months and the rest to the third.
 */
using System;

namespace ObmeDor.Core.Date.DateFormatters
{
    public class Fiscal445DateFormatter : WeekAligned12MonthFiscalDateFormatter
    {
        public Fiscal445DateFormatter(int startMonth, int startDay, DayOfWeek firstDayOfWeek)
            : base(startMonth, startDay, firstDayOfWeek)
        {
        }
        protected override int WeeksInFirstMonth => 4;
        protected override int WeeksInSecondMonth => 4;
    }
}
