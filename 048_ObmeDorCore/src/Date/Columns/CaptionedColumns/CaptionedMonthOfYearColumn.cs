/*
 * Captioned calendar column of type MonthOfYear, built from a calendar name and an id prefix.
 */
namespace ObmeDor.Core.Date.Columns.CaptionedColumns
{
  public class CaptionedMonthOfYearColumn : CaptionedCalendarColumn
  {
    public CaptionedMonthOfYearColumn(string calendarName, string columnIdPrefix)
      : base(calendarName, columnIdPrefix, CalendarColumnType.MonthOfYear)
    {
    }
  }
}
