/*
 * Describes an aggregation step: column aggregations, row-count settings and primary-key settings,
 * added to what CStepWithTransforms holds.
 */
using GarmeFen.Core.Resources.Serialization.Attributes;
using ObmeDor.SerializationModel;
using System;

namespace ObmeDor.UI.Copilot.PipelineSummary;

public record CAggregateStep : CStepWithTransforms
{
	[SerializeDefaultValue]
	public SAggregationTemplate Template { get; init; }

	public CAggregation[] Aggregations { get; init; } = Array.Empty<CAggregation>();

	public CRowCountAggregation RowCountSettings { get; init; } = new();

	/// <summary>
	/// Unlike RowCountSettings, this has no initializer, so it is null unless set.
	/// </summary>
	public CPrimaryKeyAggregation PrimaryKeySettings { get; init; }
}
