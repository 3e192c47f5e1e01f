/*
 * Single-value enum of job codes, marked for localized text and JavaScript use.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.Jobs
{
    [LocalizableEnum(typeof(TruncateHistoryTableJobCodeText))]
    [JavaScriptEnum("ObmeDor.UI.Jobs")]
    public enum TruncateHistoryTableJobCode
    {
        DeleteHistory
    }
}
