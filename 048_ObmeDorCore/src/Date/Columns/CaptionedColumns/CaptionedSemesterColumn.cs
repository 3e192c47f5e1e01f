/*
 * Captioned calendar column of type Semester, built from a calendar name and an id prefix.
 */
namespace ObmeDor.Core.Date.Columns.CaptionedColumns
{
  public class CaptionedSemesterColumn : CaptionedCalendarColumn
  {
    public CaptionedSemesterColumn(string calendarName, string columnIdPrefix)
      : base(calendarName, columnIdPrefix, CalendarColumnType.Semester)
    {
    }
  }
}
