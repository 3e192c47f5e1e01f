/*
 * Captioned calendar column of type Week, built from a calendar name and an id prefix.
 */
namespace ObmeDor.Core.Date.Columns.CaptionedColumns
{
  public class CaptionedWeekColumn : CaptionedCalendarColumn
  {
    public CaptionedWeekColumn(string calendarName, string columnIdPrefix)
      : base(calendarName, columnIdPrefix, CalendarColumnType.Week)
    {
    }
  }
}
