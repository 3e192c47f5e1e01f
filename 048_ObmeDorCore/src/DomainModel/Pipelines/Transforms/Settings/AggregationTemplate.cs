/*
 * Lists the aggregation templates, with localized text and a JavaScript export attached through
 * attributes.
 */
using Pelvazo.Localization;
using Pelvazo.Attributes;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    [LocalizableEnum(typeof(AggregationTemplateText))]
    [JavaScriptEnum("ObmeDor.UI.Pipeline.Aggregate")]
    public enum AggregationTemplate
    {
        Default,
        IgnoreDuplicates,
        SummarizeDuplicates,
    }
}
