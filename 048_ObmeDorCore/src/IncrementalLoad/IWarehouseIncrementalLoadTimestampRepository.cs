using System.Threading;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.IncrementalLoad
{
    /// <summary>
    /// Provides support for storing and re-using a high watermark timestamp. This tells a pipeline if incremental loading can proceed,
    /// and what timestamp to do it from.
    /// </summary>
    public interface IWarehouseIncrementalLoadTimestampRepository
    {
        /// <summary>
        /// Invalidating keeps a record of why a full load is needed, while clearing removes the
        /// stored timestamp.
        /// </summary>
        void InvalidateTimestamp(ITableId tableId, IFullLoadReason fullLoadReason);
        void ClearTimestamp(ITableId tableId);
        /// <summary>
        /// The timestamp type is stored with the entry, since add-only and add-and-update loads are
        /// handled differently.
        /// </summary>
        void SetTimestamp(ITableId tableId, IncrementalLoadTimestampType incrementalLoadTimestampType, WarehouseTimestampEntry timestampEntryValue);       
        /// <summary>
        /// Moves the watermark to another table id so incremental loading can continue there.
        /// </summary>
        void MoveTimestamp(ITableId fromTable, ITableId toTable);
        /// <summary>
        /// Return null if there is no stored timestamp
        /// </summary>
        IWarehousePipelineTimestamp RetrieveTimestamp(ITableId tableId, CancellationToken cancellationToken);
        /// <summary>
        /// Checks whether the pipeline settings that produced the stored timestamp still match the
        /// latest ones.
        /// </summary>
        SummaryStatus GetPipelineSettingSummaryStatus(ITableId tableId, PipelineSettingSummary lastPipelineSettingSummary, CancellationToken cancellationToken);
    }

    /// <summary>
    /// Builds a timestamp repository that runs its commands through the given executor.
    /// </summary>
    public interface IWarehouseIncrementalLoadTimestampRepositoryFactory
    {
        IWarehouseIncrementalLoadTimestampRepository CreateRepository(IWarehouseCommandExecutor executor);
    }
}
