/*
 * Row-count column settings for an aggregate step, shaped like the primary-key settings, every
 * property non-null by default.
 */
using GarmeFen.Core.Resources.Serialization.Attributes;

namespace ObmeDor.UI.Copilot.PipelineSummary;

public record CRowCountAggregation
{
    public string ColumnId { get; init; } = string.Empty;

    public CDatabaseObjectName Name { get; init; } = new();

    public CDataType DataType { get; init; } = new();
}
