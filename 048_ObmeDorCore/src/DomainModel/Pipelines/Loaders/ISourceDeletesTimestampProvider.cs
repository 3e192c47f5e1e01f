/*
 * Asynchronously yields a warehouse timestamp for source deletes from a materialization
 * definition, an incremental timestamp and a source load repository, with logging and
 * cancellation.
 */
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface ISourceDeletesTimestampProvider
{
    Task<WarehouseTimeStamp> GetTimestamp(ISourceTableMaterializationDefinition materializationDefinition,
        IncrementalTimestamp timestamp, ISourceLoadRepository sourceLoadRepository,
        ILogger logger, CancellationToken cancellationToken);
}
