/*
 * Internal factory (no access modifier) that builds a CalendarHierarchy from a calendar Guid.
 */
using System;

namespace ObmeDor.Core.Date
{
    interface ICalendarHierarchyFactory
    {
        CalendarHierarchy Create(Guid calendarId);
    }
}
