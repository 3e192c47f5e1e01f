/*
 * Translates a calendar column kind into the reporting type for a regular calendar. It is a
 * stateless lookup, so one instance can serve every caller.
 */
using System;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Date.Columns;

namespace ObmeDor.Core.Date
{
	public class CalendarColumnTypeMapper : ICalendarColumnTypeMapper
	{
		public ReportingType GetReportingType(CalendarColumnType calendarColumnType)
		{
			switch (calendarColumnType)
			{
				case CalendarColumnType.Date:
					return ReportingType.Date;
				case CalendarColumnType.DayOfMonth:
					return ReportingType.DayOfMonth;
				case CalendarColumnType.DayOfQuarter:
					return ReportingType.DayOfQuarter;
				case CalendarColumnType.DayOfWeek:
					return ReportingType.DayOfWeek;
				case CalendarColumnType.DayOfYear:
					return ReportingType.DayOfYear;
				// IsWeekday has no reporting type of its own, so it falls back to Regular, the
				// same result that Unset gives below.
				case CalendarColumnType.IsWeekday:
					return ReportingType.Regular;
				case CalendarColumnType.Month:
					return ReportingType.Months;
				case CalendarColumnType.MonthOfQuarter:
					return ReportingType.MonthOfQuarter;
				case CalendarColumnType.MonthOfYear:
					return ReportingType.MonthOfYear;
				case CalendarColumnType.Quarter:
					return ReportingType.Quarters;
				case CalendarColumnType.QuarterOfYear:
					return ReportingType.QuarterOfYear;
				case CalendarColumnType.Semester:
					return ReportingType.HalfYears;
				case CalendarColumnType.SemesterOfYear:
					return ReportingType.HalfYearOfYear;
				case CalendarColumnType.Unset:
					return ReportingType.Regular;
				case CalendarColumnType.Week:
					return ReportingType.Weeks;
				case CalendarColumnType.WeekOfYear:
					return ReportingType.WeekOfYear;
				case CalendarColumnType.Year:
					return ReportingType.Years;
				// Any value not listed, such as an integer cast to the enum, throws
				// ArgumentException instead of returning a default. A new CalendarColumnType
				// member must get a case here before this mapper can handle it.
				default:
					throw new ArgumentException($"No ReportingType corresponds to CalendarColumnType: {calendarColumnType.GetType()}");
			}
		}
	}
}
