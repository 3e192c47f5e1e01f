/*
 * Resolves the preview table id for one step of a pipeline through a command executor.
 */
using ObmeDor.SqlGraph;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IPipelinePreviewTableIds
    {
        ITableId GetStepTableId(IPipeline pipeline, IStep step, IWarehouseCommandExecutor executor);
    }
}
