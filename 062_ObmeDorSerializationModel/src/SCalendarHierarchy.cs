/*
 * One calendar hierarchy definition: a name, calendar type, year-naming rule, first weekday, flags
 * for each level from year down to date, a start day and month, and a week pattern.
 */
using System.Diagnostics.CodeAnalysis;

namespace ObmeDor.SerializationModel
{
	public class SCalendarHierarchy
	{
		public Guid Id { get; set; }
		public string CalendarName { get; set; }
		public SCalendarType CalendarType { get; set; }
		public SYearNamingConvention YearNamingConvention { get; set; }
		public DayOfWeek FirstDayOfWeek { get; set; }
		public bool IncludeYear { get; set; }
		public bool IncludeSemester { get; set; }
		public bool IncludeQuarter { get; set; }
		public bool IncludeMonth { get; set; }
		public bool IncludeWeek { get; set; }
		public bool IncludeDate { get; set; }
		/// <summary>
		/// Start day and month are plain ints with no range check in this class.
		/// </summary>
		public int CalendarStartDay { get; set; }
		public int CalendarStartMonth { get; set; }
		/// <summary>
		/// These suppressions silence analyzer rules for this one property and have no effect at
		/// run time.
		/// </summary>
		[SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression")]
		[SuppressMessage("Maintainability", "CA1506:Avoid excessive class coupling")]
		public SWeekPattern WeekPattern { get; set; }
	}
}
