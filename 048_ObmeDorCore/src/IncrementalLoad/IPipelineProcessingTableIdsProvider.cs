/*
 * Reads processing table ids the same way, as an ILookup from pipeline id to named table ids
 * obtained through the executor, with cancellation.
 */
using System.Linq;
using System.Threading;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.IncrementalLoad
{
    public interface IPipelineProcessingTableIdsProvider
    {
        ILookup<DomainObjectId, NamedTableId> GetProcessingTableIds(
            IWarehouseCommandExecutor commandExecutor,
            CancellationToken cancellationToken);
    }
}
