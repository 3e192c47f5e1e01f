/*
 * Sets or clears the pipeline setting summary kept for a warehouse table's preview. The factory
 * binds a repository to a command executor.
 */
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.IncrementalLoad
{
    public interface IWarehousePreviewTablesRepository
    {
        void SetPipelineSettingSummary(IWarehouseTableId tableId, PipelineSettingSummary pipelineSettingSummary);
        void ClearSummary(IWarehouseTableId tableId);
    }

    public interface IWarehousePreviewTablesRepositoryFactory
    {
        IWarehousePreviewTablesRepository Create(IWarehouseCommandExecutor commandExecutor);
    }
}
