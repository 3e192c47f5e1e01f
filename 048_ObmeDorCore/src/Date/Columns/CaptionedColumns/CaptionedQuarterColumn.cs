/*
 * Captioned calendar column of type Quarter, built from a calendar name and an id prefix.
 */
namespace ObmeDor.Core.Date.Columns.CaptionedColumns
{
  public class CaptionedQuarterColumn : CaptionedCalendarColumn
  {
    public CaptionedQuarterColumn(string calendarName, string columnIdPrefix)
      : base(calendarName, columnIdPrefix, CalendarColumnType.Quarter)
    {
    }
  }
}
