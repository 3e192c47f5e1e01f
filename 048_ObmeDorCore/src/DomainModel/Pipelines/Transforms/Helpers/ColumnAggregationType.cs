/*
 * How an aggregation step treats a column; attributes tie it to localized text and a JavaScript
 * enum.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    [LocalizableEnum(typeof(ColumnAggregationTypeText))]
    [JavaScriptEnum("ObmeDor.UI.Pipeline.Aggregate")]
    public enum ColumnAggregationType
    {
        Group,

        Sum,

        Min,

        Max,

        First,

        Count
    }
}
