/*
 * Two yes/no checks on how a pipeline loads the warehouse: incremental merge, and always full
 * load.
 */
namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IPipelinePerformsWarehouseIncrementalMergeJudge
	{
		bool PerformsWarehouseIncrementalMerge(IPipeline pipeline);

		bool AlwaysFullLoadsWarehouseData(IPipeline pipeline);
	}
}
