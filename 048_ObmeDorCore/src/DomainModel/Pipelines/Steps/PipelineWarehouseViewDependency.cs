using System.Collections.Generic;

using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

/// <summary>
/// Represents a warehouse view id and the set of pipelines that depend on it.
/// </summary>
public record PipelineWarehouseViewDependency(ITableId                      ViewId,
                                              IReadOnlyList<IPipelineReference> PipelineReferences);
