using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.Loader;

/// <summary>
/// The date settings of a simple model's date pipeline, as its date settings screen loads them.
/// </summary>
[UsedInTypeScript]
public class SimpleModelDateSettingsViewModel
{
    public SimpleModelDateSettingsViewModel(DateSettingsViewModel dateSettings)
        => DateSettings = dateSettings;

    public DateSettingsViewModel DateSettings { get; }
}
