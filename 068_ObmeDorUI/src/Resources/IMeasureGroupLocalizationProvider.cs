/*
 * Internal contract that yields localizable strings for one measure group.
 */
using ObmeDor.Core.Analytics;

namespace ObmeDor.UI.Resources;

internal interface IMeasureGroupLocalizationProvider
{
    IEnumerable<GarmeFen.Core.Localization.LocalizableString> LocalizableStrings(IMeasureGroupAnalytics measureGroup);
}
