using ObmeDor.Core.Analytics;

namespace ObmeDor.UI.Resources;

internal interface IDimensionLocalizationProvider
{
    /// <summary>
    /// Collects the localizable strings of a dimension.
    /// </summary>
    IEnumerable<BI.Core.Localization.LocalizableString> LocalizableStrings(IDimensionAnalytics dimension);
}
