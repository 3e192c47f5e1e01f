/*
 * Captioned calendar column fixed to the WeekOfYear type; its name, id and caption columns all
 * come from its base classes.
 */
namespace ObmeDor.Core.Date.Columns
{
    public class CaptionedWeekOfYearColumn : CaptionedCalendarColumn
    {
        public CaptionedWeekOfYearColumn(string calendarName, string columnIdPrefix) : 
            base(calendarName, columnIdPrefix, CalendarColumnType.WeekOfYear)
        {
        }
    }
}
