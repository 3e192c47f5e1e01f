/*
 * Integer column for the month within the quarter in a named calendar, built by CalendarColumn.
 */
namespace ObmeDor.Core.Date.Columns
{
    public class MonthOfQuarterColumn : CalendarColumn
    {
        public MonthOfQuarterColumn(string calendarName, string columnIdPrefix)
            : base(calendarName, columnIdPrefix, CalendarColumnType.MonthOfQuarter)
        {
        }
    }
}
