/*
 * Integer column for the day of the year in a named calendar, built by CalendarColumn.
 */
namespace ObmeDor.Core.Date.Columns
{
    public class DayOfYearColumn : CalendarColumn
    {
        public DayOfYearColumn(string calendarName, string columnIdPrefix)
            : base(calendarName, columnIdPrefix, CalendarColumnType.DayOfYear)
        {
        }
    }
}
