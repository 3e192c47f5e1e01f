/*
 * Sets or clears the loader setting summary kept for a staging table's preview, keyed by
 * ISourceMaterializedTableId. The factory binds a repository to a command executor.
 */
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.IncrementalLoad
{
    public interface IStagingPreviewTablesRepository
    {
        void SetStagingTableMaterializationSettingSummary(ISourceMaterializedTableId stagingTableId, IStagingTableMaterializationSettingSummary loaderSettingSummary);
        void ClearSummary(ISourceMaterializedTableId stagingTableId);
    }

    public interface IStagingPreviewTablesRepositoryFactory
    {
        IStagingPreviewTablesRepository Create(IWarehouseCommandExecutor commandExecutor);
    }
}
