/*
 * Captioned calendar column of type Year, built from a calendar name and an id prefix.
 */
namespace ObmeDor.Core.Date.Columns.CaptionedColumns
{
  public class CaptionedYearColumn : CaptionedCalendarColumn
  {
    public CaptionedYearColumn(string calendarName, string columnIdPrefix)
      : base(calendarName, columnIdPrefix, CalendarColumnType.Year)
    {
    }
  }
}
