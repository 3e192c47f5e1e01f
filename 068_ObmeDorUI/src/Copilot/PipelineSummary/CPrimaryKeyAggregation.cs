/*
 * Primary-key column settings for an aggregate step: id, name and data type, each non-null by
 * default.
 */
using GarmeFen.Core.Resources.Serialization.Attributes;

namespace ObmeDor.UI.Copilot.PipelineSummary;

public record CPrimaryKeyAggregation
{
    public string ColumnId { get; init; } = string.Empty;

    public CDatabaseObjectName Name { get; init; } = new();

    public CDataType DataType { get; init; } = new();
}
