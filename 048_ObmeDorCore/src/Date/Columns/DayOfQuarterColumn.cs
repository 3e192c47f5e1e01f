/*
 * Integer column for the day of the quarter in a named calendar, built entirely by CalendarColumn.
 */
namespace ObmeDor.Core.Date.Columns
{
    public class DayOfQuarterColumn : CalendarColumn
    {
        public DayOfQuarterColumn(string calendarName, string columnIdPrefix)
            : base(calendarName, columnIdPrefix, CalendarColumnType.DayOfQuarter)
        {
        }
    }
}
