/*
 * Twelve-month week-aligned fiscal calendar with a 5-4-4 pattern: each 13-week quarter gives five
 * weeks to its first month, four to its second and the rest to the third.
 */
using System;

namespace ObmeDor.Core.Date.DateFormatters
{
    public class Fiscal544DateFormatter : WeekAligned12MonthFiscalDateFormatter
    {
        public Fiscal544DateFormatter(int startMonth, int startDay, DayOfWeek firstDayOfWeek)
            : base(startMonth, startDay, firstDayOfWeek)
        {
        }
        protected override int WeeksInFirstMonth => 5;
        protected override int WeeksInSecondMonth => 4;
    }
}
