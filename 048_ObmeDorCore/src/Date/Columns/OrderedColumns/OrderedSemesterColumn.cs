/*
 * Semester column of a named calendar, shown as a bounded string and sorted by an integer column
 * suffixed "(Int)".
 */
using Pelvazo.Attributes;

namespace ObmeDor.Core.Date.Columns.OrderedColumns
{
    internal class OrderedSemesterColumn : OrderedCalendarColumn
    {
        public OrderedSemesterColumn([NotNull] string calendarName, [NotNull] string columnIdPrefix, int maxLength)
            : base(calendarName, columnIdPrefix, CalendarColumnType.Semester, "(Int)", maxLength)
        {
        }
    }
}
