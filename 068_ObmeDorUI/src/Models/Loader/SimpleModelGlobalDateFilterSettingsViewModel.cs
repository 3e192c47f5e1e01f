using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.Loader;

/// <summary>
/// The global date filter settings of a simple model's date pipeline, as its screen loads them.
/// </summary>
[UsedInTypeScript]
public class SimpleModelGlobalDateFilterSettingsViewModel
{
    public SimpleModelGlobalDateFilterSettingsViewModel(GlobalDateFilterSettingsViewModel globalDateFilterSettings)
        => GlobalDateFilterSettings = globalDateFilterSettings;

    public GlobalDateFilterSettingsViewModel GlobalDateFilterSettings { get; }
}
