/*
 * Integer column for the day of the month in a named calendar; everything else comes from
 * CalendarColumn.
 */
namespace ObmeDor.Core.Date.Columns
{
    public class DayOfMonthColumn : CalendarColumn
    {
        public DayOfMonthColumn(string calendarName, string columnIdPrefix)
            : base(calendarName, columnIdPrefix, CalendarColumnType.DayOfMonth)
        {
        }
    }
}
