/*
 * Lists the warehouse view dependencies of a pipeline.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IPipelineViewsProvider
	{
		IReadOnlyList<Steps.PipelineWarehouseViewDependency> GetPipelineViewDependencies(IPipeline pipeline);
	}
}
