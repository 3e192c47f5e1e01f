/*
 * Internal contract that yields localizable strings for one dimension.
 */
using ObmeDor.Core.Analytics;

namespace ObmeDor.UI.Resources;

internal interface IDimensionLocalizationProvider
{
    IEnumerable<GarmeFen.Core.Localization.LocalizableString> LocalizableStrings(IDimensionAnalytics dimension);
}
