/*
 * Pairs one column id with an aggregation type and update options, which start as an empty string
 * and a new instance.
 */
using GarmeFen.Core.Resources.Serialization.Attributes;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Copilot.PipelineSummary;

public record CAggregation
{
	public string ColumnId { get; init; } = string.Empty;

	[SerializeDefaultValue]
	public SColumnAggregationType AggregationType { get; init; }

	public CColumnUpdateOptions Options { get; init; } = new();
}
