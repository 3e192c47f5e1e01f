/*
 * Captioned calendar column of type QuarterOfYear, built from a calendar name and an id prefix.
 */
namespace ObmeDor.Core.Date.Columns.CaptionedColumns
{
  public class CaptionedQuarterOfYearColumn : CaptionedCalendarColumn
  {
    public CaptionedQuarterOfYearColumn(string calendarName, string columnIdPrefix)
      : base(calendarName, columnIdPrefix, CalendarColumnType.QuarterOfYear)
    {
    }
  }
}
