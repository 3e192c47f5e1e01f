/*
 * History reporting choices: none, snapshotting or compensating, tied by attributes to localized
 * text and a JavaScript enum.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    [LocalizableEnum(typeof(HistoryReportingFormatText))]
    [JavaScriptEnum("ObmeDor.UI.Pipeline.History")]
    public enum HistoryReportingFormat
    {
        None,

        Snapshotting,

        Compensating
    }
}
