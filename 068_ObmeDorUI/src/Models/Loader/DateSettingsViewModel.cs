using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NodaTime;
using NodaTime.Text;
using ObmeDor.Core.Date;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.Loader;

/// <summary>
/// The date settings of a date pipeline as the date settings screen edits them. Days are written
/// as yyyy-MM-dd (as the global date filter settings are); setters write into the settings.
/// </summary>
[UsedInTypeScript]
public class DateSettingsViewModel : IDateSettings
{
    private readonly DateSettings settings;

    public DateSettingsViewModel(DateSettings settings)
        => this.settings = settings;

    public IEnumerable<ICalendarHierarchy> CalendarHierarchies
        => settings.CalendarHierarchies.Select(c => new CalendarHierarchyViewModel(c)).ToList();

    public string FirstDay
    {
        get => ToText(settings.FirstDay);
        set => settings.FirstDay = LocalDatePattern.Iso.Parse(value).Value;
    }

    public string LastDay
    {
        get => ToText(settings.LastDay);
        set => settings.LastDay = LocalDatePattern.Iso.Parse(value).Value;
    }

    public string RelativeLastDay => ToText(settings.RelativeLastDay);

    public bool LastDayIsRelative
    {
        get => settings.LastDayIsRelative;
        set => settings.LastDayIsRelative = value;
    }

    public int LastDayYearOffset
    {
        get => settings.LastDayYearOffset;
        set => settings.LastDayYearOffset = value;
    }

    public string DateFormatString
    {
        get => settings.DateFormatString;
        set => settings.DateFormatString = value;
    }

    private static string ToText(LocalDate day) => day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
}
