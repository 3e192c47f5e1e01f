/*
 * Fiscal counterpart of CalendarColumnTypeMapper with the same contract. Each calendar column kind
 * maps to its fiscal reporting type, so a caller picks regular or fiscal semantics by choosing
 * which mapper to use. The switch has no state, and unknown values are rejected in the same way as
 * in the regular mapper.
 */
using System;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Date.Columns;

namespace ObmeDor.Core.Date
{
	public class FiscalCalendarColumnTypeMapper : ICalendarColumnTypeMapper
	{
		public ReportingType GetReportingType(CalendarColumnType calendarColumnType)
		{
			switch (calendarColumnType)
			{
				case CalendarColumnType.Date:
					return ReportingType.FiscalDate;
				case CalendarColumnType.DayOfMonth:
					return ReportingType.FiscalDayOfMonth;
				case CalendarColumnType.DayOfQuarter:
					return ReportingType.FiscalDayOfQuarter;
				case CalendarColumnType.DayOfWeek:
					return ReportingType.FiscalDayOfWeek;
				case CalendarColumnType.DayOfYear:
					return ReportingType.FiscalDayOfYear;
				// IsWeekday and Unset have no fiscal variant and map to Regular, the same as in
				// the regular mapper.
				case CalendarColumnType.IsWeekday:
					return ReportingType.Regular;
				case CalendarColumnType.Month:
					return ReportingType.FiscalMonths;
				case CalendarColumnType.MonthOfQuarter:
					return ReportingType.FiscalMonthOfQuarter;
				case CalendarColumnType.MonthOfYear:
					return ReportingType.FiscalMonthOfYear;
				case CalendarColumnType.Quarter:
					return ReportingType.FiscalQuarters;
				case CalendarColumnType.QuarterOfYear:
					return ReportingType.FiscalQuarterOfYear;
				case CalendarColumnType.Semester:
					return ReportingType.FiscalHalfYears;
				case CalendarColumnType.SemesterOfYear:
					return ReportingType.FiscalHalfYearOfYear;
				case CalendarColumnType.Unset:
					return ReportingType.Regular;
				case CalendarColumnType.Week:
					return ReportingType.FiscalWeeks;
				case CalendarColumnType.WeekOfYear:
					return ReportingType.FiscalWeekOfYear;
				case CalendarColumnType.Year:
					return ReportingType.FiscalYears;
				// A CalendarColumnType member added without a case here throws ArgumentException,
				// so both mappers need updating together.
				default:
					throw new ArgumentException($"No ReportingType corresponds to CalendarColumnType: {calendarColumnType.GetType()}");
			}
		}
	}
}
