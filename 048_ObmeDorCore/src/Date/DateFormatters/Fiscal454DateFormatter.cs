/*
 * Twelve-month week-aligned fiscal calendar with a 4-5-4 pattern: each 13-week quarter gives four
 * weeks to its first month, five to its second and the rest to the third.
 */
using System;

namespace ObmeDor.Core.Date.DateFormatters
{
    public class Fiscal454DateFormatter : WeekAligned12MonthFiscalDateFormatter
    {
        public Fiscal454DateFormatter(int startMonth, int startDay, DayOfWeek firstDayOfWeek)
            : base(startMonth, startDay, firstDayOfWeek)
        {
        }
        protected override int WeeksInFirstMonth => 4;
        protected override int WeeksInSecondMonth => 5;
    }
}
