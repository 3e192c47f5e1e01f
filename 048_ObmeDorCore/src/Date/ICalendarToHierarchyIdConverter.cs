/*
 * Derives an analytics HierarchyId from a calendar's Guid.
 */
using System;
using ObmeDor.Core.Analytics;

namespace ObmeDor.Core.Date
{
    public interface ICalendarToHierarchyIdConverter
    {
        HierarchyId Generate(Guid calendarId);
    }
}
