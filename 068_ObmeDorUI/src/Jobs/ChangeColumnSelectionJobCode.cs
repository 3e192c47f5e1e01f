/*
 * Step codes for a column-selection change, localized through a text resource and exported to
 * JavaScript; values follow declaration order from zero.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.Jobs
{
    [LocalizableEnum(typeof(ChangeColumnSelectionJobCodeText))]
    [JavaScriptEnum("ObmeDor.UI.Jobs")]
    public enum ChangeColumnSelectionJobCode
    {
        UpdateColumnSelection,
        ConfigureForDataSource,
        ImportSourceLookups,
        PopulateAnalytics
    }
}
