/*
 * Lists partition period lengths, day, month or year, and marks them with localization and
 * JavaScript enum attributes.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    [LocalizableEnum(typeof(PartitionPeriodText))]
    [JavaScriptEnum("ObmeDor.Core.IncrementalLoad")]
    public enum PartitionPeriod
    {
        Day,
        Month,
        Year,
    }
}
