/*
 * Init-only settings naming a timestamp column, how it is compared, and an expression for its last
 * value.
 */
using GarmeFen.Core.Resources.Serialization.Attributes;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.UI.Copilot.PipelineSummary;

public class CIncrementalTimestampSettings
{
    public string ColumnName { get; init; } = string.Empty;

    [SerializeDefaultValue]
    public TimestampComparisonOperator ComparisonOperator { get; init; }
    public string LastValueExpression { get; init; } = string.Empty;
}
