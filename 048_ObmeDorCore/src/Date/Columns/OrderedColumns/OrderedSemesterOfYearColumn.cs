/*
 * Semester-of-year column of a named calendar, shown as a bounded string and sorted by an integer
 * column suffixed "Index".
 */
using Pelvazo.Attributes;

namespace ObmeDor.Core.Date.Columns.OrderedColumns
{
    internal class OrderedSemesterOfYearColumn : OrderedCalendarColumn
    {
        public OrderedSemesterOfYearColumn([NotNull] string calendarName, [NotNull] string columnIdPrefix, int maxLength)
            : base(calendarName, columnIdPrefix, CalendarColumnType.SemesterOfYear, "Index", maxLength)
        {
        }
    }
}
