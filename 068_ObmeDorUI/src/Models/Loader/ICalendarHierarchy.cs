/*
 * Read-only calendar hierarchy definition: id, name, calendar kind, first weekday, and which
 * levels from year down to date it includes.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.Date;

namespace ObmeDor.UI.Models.Loader
{
    [UsedInTypeScript]
    public interface ICalendarHierarchy
    {
        Guid Id { get; }
        string Name { get; }
        CalendarType Kind { get; }
        Weekday FirstDayOfWeek { get; }
        bool IncludeYear { get; }
        bool IncludeSemester { get; }
        bool IncludeQuarter { get; }
        bool IncludeMonth { get; }
        bool IncludeWeek { get; }
        bool IncludeDate { get; }

    }
}
