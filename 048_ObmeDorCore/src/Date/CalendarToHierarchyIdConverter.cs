/*
 * Builds a hierarchy id from the hyphenated "D" text of a calendar Guid, so the same calendar
 * always yields the same id.
 */
using System;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Analytics;

namespace ObmeDor.Core.Date
{
	[SingleInstance(As = new Type[] {typeof(ICalendarToHierarchyIdConverter)})]
	public class CalendarToHierarchyIdConverter : ICalendarToHierarchyIdConverter
	{
		public HierarchyId Generate(Guid calendarId)
		{
			return new HierarchyId(calendarId.ToString("D"));
		}
	}
}
