/*
 * Records and queries source load state for each table: materialization summaries, incremental
 * timestamp settings, captured deletes, full-load reasons and the materialized range.
 * MoveTableSummary carries this state from one table id to another. The factory binds a repository
 * to one warehouse command executor.
 */
using System.Threading;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.IncrementalLoad
{
    public interface ISourceLoadRepository
    {
        void SetMaterializationSummary(
            ITableId tableId,
            IStagingTableMaterializationSettingSummary dataSupplierMaterializationSettingSummary,
            ProcessTimeStamp processTimestamp);
        /// <summary>
        /// Unlike SetMaterializationSummary, this also takes
        /// IncrementalLoadTimestampColumnSettings. That same type is passed to
        /// GetIncrementalLoadTimestampSettingsSummaryStatus.
        /// </summary>
        void SetIncrementalMaterializationSummary(
            ITableId tableId,
            IStagingTableMaterializationSettingSummary dataSupplierMaterializationSettingSummary,
            IncrementalLoadTimestampColumnSettings incrementalLoadTimestampColumnSettings,
            ProcessTimeStamp processTimestamp);
        void SetDeletesCaptured(ITableId tableId,
            ProcessTimeStamp processTimestamp);
        void SetFullLoadRequired(ITableId tableId, IFullLoadReason fullLoadReason);
        void ClearMaterializedRange(ITableId tableId);

        IMaterializedRange GetMaterializedRange(
            ITableId tableId,
            CancellationToken cancellationToken);
        void MoveTableSummary(ITableId fromTable, ITableId toTable);
        /// <summary>
        /// Both status methods take the setting types the setters store. They return a
        /// SummaryStatus: NoSummaryRecorded, SummaryIsStale or SummaryIsCurrent.
        /// </summary>
        SummaryStatus GetStagingTableMaterializationSettingSummaryStatus(ITableId tableId, IStagingTableMaterializationSettingSummary lastStagingTableSettingSummary,
            CancellationToken cancellationToken);
        SummaryStatus GetIncrementalLoadTimestampSettingsSummaryStatus(ITableId tableId, IncrementalLoadTimestampColumnSettings incrementalLoadTimestampColumnSettings,
            CancellationToken cancellationToken);
        /// <summary>
        /// Reads the IFullLoadReason for a table, the same type SetFullLoadRequired takes.
        /// </summary>
        IFullLoadReason GetFullLoadReason(ITableId tableId, CancellationToken cancellationToken);
    }


    public interface ISourceLoadRepositoryFactory
    {
        ISourceLoadRepository CreateRepository(IWarehouseCommandExecutor commandExecutor);

    }
}
