/*
 * Captioned calendar column of type Month, built from a calendar name and an id prefix.
 */
namespace ObmeDor.Core.Date.Columns.CaptionedColumns
{
  public class CaptionedMonthColumn : CaptionedCalendarColumn
  {
    public CaptionedMonthColumn(string calendarName, string columnIdPrefix)
      : base(calendarName, columnIdPrefix, CalendarColumnType.Month)
    {
    }
  }
}
