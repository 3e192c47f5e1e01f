using System;
using ObmeDor.Core.Date;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.Loader;

/// <summary>
/// One calendar of the date settings as the date settings screen edits it: name, first day of
/// the week and the levels it includes. Setters write into the calendar hierarchy.
/// </summary>
[UsedInTypeScript]
public class CalendarHierarchyViewModel : ICalendarHierarchy
{
    private readonly CalendarHierarchy calendar;

    public CalendarHierarchyViewModel(CalendarHierarchy calendar)
        => this.calendar = calendar;

    public Guid Id => calendar.Id;

    public string Name
    {
        get => calendar.CalendarName;
        set => calendar.CalendarName = value;
    }

    public CalendarType Kind => calendar.Type;

    // Weekday and DayOfWeek both start on Sunday, so the numbers match.
    public Weekday FirstDayOfWeek
    {
        get => (Weekday)calendar.FirstDayOfWeek;
        set => calendar.FirstDayOfWeek = (DayOfWeek)value;
    }

    public bool IncludeYear { get => Has(TimePeriods.Year); set => Set(TimePeriods.Year, value); }

    public bool IncludeSemester { get => Has(TimePeriods.Semester); set => Set(TimePeriods.Semester, value); }

    public bool IncludeQuarter { get => Has(TimePeriods.Quarter); set => Set(TimePeriods.Quarter, value); }

    public bool IncludeMonth { get => Has(TimePeriods.Month); set => Set(TimePeriods.Month, value); }

    public bool IncludeWeek { get => Has(TimePeriods.Week); set => Set(TimePeriods.Week, value); }

    public bool IncludeDate { get => Has(TimePeriods.Date); set => Set(TimePeriods.Date, value); }

    private bool Has(TimePeriods level) => calendar.TimePeriods.HasFlag(level);

    private void Set(TimePeriods level, bool include)
        => calendar.TimePeriods = include ? calendar.TimePeriods | level : calendar.TimePeriods & ~level;
}
