/*
 * Reads a pair of warehouse timestamps from a table for the given timestamp type. The pair is
 * returned as a Maybe together with a bool.
 */
using System.Threading;
using Pelvazo.Collections;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.IncrementalLoad
{
    public interface ITimestampRetriever
    {
        (Maybe<(WarehouseTimeStamp, WarehouseTimeStamp)>, bool) GetTimestampsFromTable(
            ITableId tableId,
            IncrementalLoadTimestampType incrementalLoadTimestampType,
            CancellationToken cancellationToken);
    }
}
