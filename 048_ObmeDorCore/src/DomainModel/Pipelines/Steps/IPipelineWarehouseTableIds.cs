/*
 * Resolves a pipeline's pre-warehouse and pre-tracking table ids, and the table id of the step
 * before a given step.
 */
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IPipelineWarehouseTableIds
    {
        ITableId GetPreWarehouseTableId(IPipeline pipeline);
        ITableId GetPreTrackingTableId(IPipeline pipeline);
        ITableId GetPreviousStepTableId(IPipeline pipeline, IStep step);
    }
}
