/*
 * View model exposing global date filter settings to the client, with dates as ISO yyyy-MM-dd
 * strings. Every getter reads and every setter writes straight through to the wrapped settings.
 */
using NodaTime;
using NodaTime.Text;
using Pelvazo.Text;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Models.Loader;
using Pelvazo.Attributes;
namespace ObmeDor.UI.Models;

/// <summary>
/// This type is treated as an interface by TypeScript
/// </summary>
[UsedInTypeScript]
public class GlobalDateFilterSettingsViewModel : IGlobalDateFilterSettings
{
    private readonly GlobalDateFilterSettings settings;

    public GlobalDateFilterSettingsViewModel(GlobalDateFilterSettings settings)
        => this.settings = settings;


    public bool Enabled
    {
        get => settings.Enabled;
        set => settings.Enabled = value;
    }

    public string? StartDate
    {
        get => DateTimeToString(settings.StartDate);
        set => settings.StartDate = StringToDate(value);
    }

    public string? EndDate
    {
        get => DateTimeToString(settings.EndDate);
        set => settings.EndDate = StringToDate(value);
    }

    [return: NotNullIfNotNull("firstDay")]
    private static string? DateTimeToString(LocalDate? firstDay)
        => firstDay?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

    [return: NotNullIfNotNull("value")]
    private static LocalDate? StringToDate(string? value)
    {
        // Null or empty text clears the date.
        if (value.IsNullOrEmpty())
            return null;

        var result = LocalDatePattern.Iso.Parse(value);
        // Text that is not an ISO date throws the parse exception, so the setter leaves the stored
        // date unchanged.
        if (!result.Success)
            throw result.Exception;

        return result.Value;
    }
}
