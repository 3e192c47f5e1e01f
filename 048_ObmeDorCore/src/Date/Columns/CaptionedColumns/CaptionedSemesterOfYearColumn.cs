/*
 * Captioned calendar column of type SemesterOfYear, built from a calendar name and an id prefix.
 */
namespace ObmeDor.Core.Date.Columns.CaptionedColumns
{
  public class CaptionedSemesterOfYearColumn : CaptionedCalendarColumn
  {
    public CaptionedSemesterOfYearColumn(string calendarName, string columnIdPrefix)
      : base(calendarName, columnIdPrefix, CalendarColumnType.SemesterOfYear)
    {
    }
  }
}
