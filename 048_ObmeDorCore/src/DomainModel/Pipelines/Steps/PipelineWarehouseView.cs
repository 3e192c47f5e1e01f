using System.Collections.Generic;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

/// <summary>
/// Represents the warehouse view of a pipeline's steps.
/// </summary>
public record PipelineWarehouseView(IQuerySql Query, IReadOnlyList<IPipelineReference> PipelineReferences, ITableId ViewId);
