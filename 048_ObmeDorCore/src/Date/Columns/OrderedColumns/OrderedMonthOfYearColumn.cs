/*
 * Month-of-year column of a named calendar, shown as a bounded string and sorted by an integer
 * column suffixed "Index".
 */
using Pelvazo.Attributes;

namespace ObmeDor.Core.Date.Columns.OrderedColumns
{
    internal class OrderedMonthOfYearColumn : OrderedCalendarColumn
    {
        public OrderedMonthOfYearColumn([NotNull] string calendarName, [NotNull] string columnIdPrefix, int maxLength)
            : base(calendarName, columnIdPrefix, CalendarColumnType.MonthOfYear, "Index", maxLength)
        {
        }
    }
}
