/*
 * Creates a regular hierarchy for a given calendar id with the default regular name,
 * YearQuarterMonthDate periods and Sunday as the first weekday.
 */
using System;

namespace ObmeDor.Core.Date
{
	internal class RegularCalendarHierarchyFactory : ICalendarHierarchyFactory
	{
		public CalendarHierarchy Create(Guid calendarId)
		{
			return new RegularCalendarHierarchy(calendarId,
			                                    CalendarHierarchyText.Regular_DefaultName,
			                                    TimePeriods.YearQuarterMonthDate,
			                                    DayOfWeek.Sunday);
		}
	}
}
