/*
 * Step codes for history-table jobs (clear, delete and compact), localized through a text resource
 * and exported to JavaScript.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.Jobs
{
    [LocalizableEnum(typeof(HistoryTableJobCodeText))]
    [JavaScriptEnum("ObmeDor.UI.Jobs")]
    public enum HistoryTableJobCode
    {
        ClearHistory,
        DeleteHistory,
        CompactHistory,
    }
}
