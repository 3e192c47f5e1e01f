/*
 * Offset calendar fixed to a 1 January start, so only the first day of the week varies.
 */
using System;

namespace ObmeDor.Core.Date.DateFormatters
{
    public class PureCalendarDateFormatter : OffsetCalendarDateFormatter
    {
        public PureCalendarDateFormatter(DayOfWeek firstDayOfWeek)
            : base(1, 1, firstDayOfWeek)
        {
        }
    }
}
