/*
 * Contracts for reading, setting and clearing the preview summary kept for each table. The factory
 * binds a repository to one warehouse command executor.
 */
using System.Collections.Generic;
using System.Threading;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.IncrementalLoad
{
    public interface IPreviewTablesRepository
    {

        StoredTablePreviewSummary GetSummary(ITableId tableId, CancellationToken cancellationToken);
        /// <summary>
        /// previewSize is nullable, so a summary can be recorded without a size. The same holds for
        /// the staging variant below.
        /// </summary>
        void SetPipelineSettingSummary(ITableId tableId, PipelineSettingSummary settingSummary, int? previewSize);
        void SetStagingTableMaterializationSettingSummary(ITableId tableId, IStagingTableMaterializationSettingSummary settingSummary, int? previewSize);
        void ClearSummary(ITableId tableId);

        /// <summary>
        /// Returns all stored summaries in one call, keyed by NamedTableId rather than by the
        /// ITableId the single-table methods take.
        /// </summary>
        IDictionary<NamedTableId, StoredTablePreviewSummary> GetAllSummaries(CancellationToken cancellationToken);
    }

    public interface IPreviewTablesRepositoryFactory
    {
        IPreviewTablesRepository Create(IWarehouseCommandExecutor executor);
    }

}
