/*
 * Week column of a named calendar, shown as a bounded string and sorted by an integer column
 * suffixed "(Int)".
 */
using Pelvazo.Attributes;

namespace ObmeDor.Core.Date.Columns.OrderedColumns
{
    internal class OrderedWeekColumn : OrderedCalendarColumn
    {
        public OrderedWeekColumn([NotNull] string calendarName, [NotNull] string columnIdPrefix, int maxLength)
            : base(calendarName, columnIdPrefix, CalendarColumnType.Week, "(Int)", maxLength)
        {
        }
    }
}
