/*
 * Creates a fiscal hierarchy with default settings for a given calendar id: the default fiscal
 * name, YearQuarterMonthDate periods, a year starting on day 1 of month 1 and named by its start
 * and end years, Sunday as the first weekday, and the W445 week pattern.
 */
using System;

namespace ObmeDor.Core.Date
{
	internal class FiscalCalendarHierarchyFactory : ICalendarHierarchyFactory
	{
		public CalendarHierarchy Create(Guid calendarId)
		{
			return new FiscalCalendarHierarchy(calendarId,
			                                   CalendarHierarchyText.Fiscal_DefaultName,
			                                   TimePeriods.YearQuarterMonthDate,
			                                   calendarStartDay: 1,
			                                   calendarStartMonth: 1,
			                                   yearNamingConvention: YearNamingConvention.StartYearSlashEndYear,
			                                   firstDayOfWeek: DayOfWeek.Sunday,
			                                   weekPattern: WeekPattern.W445);
		}
	}
}
