using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using Serilog;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Warehouse
{
    /// <summary>
    /// Produces history (SCD2) and change-tracking (SCD1) loads. The Materialize methods run them,
    /// while the ChangeTracking methods return SQL and parameters to run.
    /// </summary>
    public interface IWarehouseHistoryService
    {
        /// <remarks> Ensures active rows are created for missing values as well.</remarks>
        long Materialize(ITableId historyTable, HistoryTableSchema schema, QSelect fromSql, WarehouseTimeStamp timestamp, ILogger logger, CancellationToken cancellationToken);

        /// <remarks> Does not include any logic for missing rows (no creation or deletion).</remarks>
        long MaterializeUpdates(ITableId historyTable, HistoryTableSchema schema, QSelect fromSql, WarehouseTimeStamp timestamp, ILogger logger, CancellationToken cancellationToken);

        /// <summary>
        /// Fills the new columns in rows already in the history table so that past versions stay
        /// consistent.
        /// </summary>
        long Backfill(ITableId historyTableId, HistoryTableSchema schema, IEnumerable<WarehouseTableColumn> newColumns, ILogger logger, CancellationToken cancellationToken);

        /// <summary>Performs a full materialization of the tracking table, including all inserting and deleting of rows in result.</summary>
        /// <remarks>Deleting rows from table uses the change tracking table.</remarks>
        /// <param name="resultTable">Name of the tracking table to materialize.</param>
        /// <param name="schema">The row definition for data.</param>
        /// <param name="sourceTable">Name of the data representation source to merge on.</param>
        /// <param name="timestamp">Timestamp to use as the current timestamp (last updated).</param>
        (IEnumerable<IModifySql> sql, IEnumerable<SqlParameter> parameters) ChangeTrackingMaterializeAll(ITableId resultTable, HistoryTableSchema schema, QSelect sourceTable,
            WarehouseTimeStamp timestamp);

        /// <summary>Performs a update-only materialization of the tracking table, use to update the tracking table with only upsert and delete instructions updates are based on the tracking table.</summary>
        /// <remarks>Does not issue deletes to remove rows that were deleted, and does not add missing (new) rows.</remarks>
        /// <param name="resultTable">Name of the tracking table to materialize.</param>
        /// <param name="schema">The row definition for data.</param>
        /// <param name="sourceTable">Name of the data representation source to merge on.</param>
        /// <param name="timestamp">Timestamp to use as the current timestamp (last updated).</param>
        (IEnumerable<IModifySql> sql, IEnumerable<SqlParameter> parameters) ChangeTrackingMaterializeUpdates(ITableId resultTable, HistoryTableSchema schema, ITableId sourceTable,
            WarehouseTimeStamp timestamp);
    }
}
