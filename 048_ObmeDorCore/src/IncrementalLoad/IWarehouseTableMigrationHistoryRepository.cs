/*
 * Stores and reads, for each table, the last process time and the last full-load process time.
 * Reads return Maybe<WarehouseTimeStamp> rather than a bare timestamp.
 */
using System.Collections.Generic;
using System.Threading;
using Pelvazo.Collections;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.IncrementalLoad
{
    public interface IWarehouseTableMigrationHistoryRepository
    {
        /// <summary>
        /// The setters take the timestamp first and the table second, the reverse of the order the
        /// retrieve methods use.
        /// </summary>
        void SetLastProcessTime(WarehouseTimeStamp timestamp, ITableId tableId);
        void SetLastFullLoadProcessTime(WarehouseTimeStamp timestamp, ITableId tableId);
        Maybe<WarehouseTimeStamp> RetrieveLastFullLoadProcessTime(ITableId tableId,
            CancellationToken cancellationToken);

        Maybe<WarehouseTimeStamp> RetrieveLastProcessTime(ITableId tableId,
            CancellationToken cancellationToken);

        /// <summary>
        /// Returns last process times for many tables in one call, keyed by NamedTableId.
        /// </summary>
        IReadOnlyDictionary<NamedTableId, Maybe<WarehouseTimeStamp>> RetrieveLastProcessTimes(
            CancellationToken cancellationToken);        
    }

    public interface IWarehouseTableMigrationHistoryRepositoryFactory
    {
        IWarehouseTableMigrationHistoryRepository CreateRepository(IWarehouseCommandExecutor commandExecutor);
    }
}
