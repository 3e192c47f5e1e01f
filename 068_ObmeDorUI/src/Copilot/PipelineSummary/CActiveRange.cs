/*
 * Immutable record pairing a column name with an ActiveRangeSpan; ColumnName defaults to empty,
 * not null.
 */
using GarmeFen.Core.Resources.Serialization.Attributes;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.UI.Copilot.PipelineSummary;

public record CActiveRange
{
    public string ColumnName { get; init; } = string.Empty;

    [SerializeDefaultValue]
    public ActiveRangeSpan Span { get; init; }
}
