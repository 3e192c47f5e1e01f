/*
 * Preset calculation orders with explicit values: None 0, then PreAggregation, Aggregation and
 * PostAggregation at 1000, 2000 and 3000.
 */
using Pelvazo.Localization;
using Pelvazo.Query.QueryParts.ExpressionTemplates;

namespace Pelvazo.Query.QueryParts
{
    [LocalizableEnum(typeof(ExpressionTemplateText))]
    public enum PresetCalculationOrder
    {
        None = 0,
        PreAggregation = 1000,
        Aggregation = 2000,
        PostAggregation = 3000
    }
}
