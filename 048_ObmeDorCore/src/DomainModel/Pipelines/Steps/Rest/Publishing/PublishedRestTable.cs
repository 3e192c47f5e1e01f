using System;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Publishing;

/// <summary>
/// Holds information about a specific step and table have been published as a server-side table.
/// </summary>
/// <param name="PipelineId">The pipeline ID.</param>
/// <param name="StepId">The step ID.</param>
/// <param name="TableId">The table ID of the table that was published.</param>
public record PublishedRestTable(DomainObjectId PipelineId, Guid StepId, RestResultTableId TableId)
{
}
