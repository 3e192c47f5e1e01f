/*
 * Chooses whether a timestamp comparison is inclusive (>=) or strict (>); it carries localization
 * and JavaScript enum attributes.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace ObmeDor.Core.IncrementalLoad
{
    [LocalizableEnum(typeof(TimestampComparisonOperatorText))]
    [JavaScriptEnum("ObmeDor.UI.IncrementalLoad")]
    public enum TimestampComparisonOperator
    {
        GreaterThanOrEqualTo,
        GreaterThan
    }
}
