/*
 * Fiscal calendar hierarchy: a conventional hierarchy plus a start day, a start month and a week
 * pattern.
 */
using ObmeDor.Core.Date;

namespace ObmeDor.MigrationAssistant.CubeXpress
{
	public class FiscalCalendarHierarchy : ConventionalCalendarHierarchy
	{
		public int CalendarStartDay { get; set; }

		public int CalendarStartMonth { get; set; }

		public WeekPattern WeekPattern { get; set; }
	}
}
