/*
 * Gives the month on which a partitioning year starts, January through December, with the same
 * localization and JavaScript enum attributes.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

[LocalizableEnum(typeof(PartitioningStartOfYearText))]
[JavaScriptEnum("ObmeDor.Core.IncrementalLoad")]
public enum PartitioningStartOfYear
{
    January,
    February,
    March,
    April,
    May,
    June,
    July,
    August,
    September,
    October,
    November,
    December
}
