/*
 * Builds the final warehouse view node for a pipeline.
 */
namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IPipelineWarehouseViewsBuilder
	{
		PipelineWarehouseViewNode BuildFinalWarehouseViewNode(IPipeline pipeline);
	}
}
