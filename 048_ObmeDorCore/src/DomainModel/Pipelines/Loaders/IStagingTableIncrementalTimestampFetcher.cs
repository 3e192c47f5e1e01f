/*
 * Reads the latest incremental timestamp from a table, using the timestamp column settings and the
 * source-table materialization definition, with cancellation support.
 */
using System.Threading;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public interface IStagingTableIncrementalTimestampFetcher
    {
        IncrementalTimestamp GetLatestTimestampFromTable(
            IncrementalLoadTimestampColumnSettings incrementalLoadTimestampColumnSettings,
            ISourceTableMaterializationDefinition sourceTableMaterializationDefinition,
            CancellationToken cancellationToken);
    }
}
