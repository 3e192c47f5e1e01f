/*
 * Reads history table ids through a warehouse command executor as an ILookup, so one pipeline id
 * can map to several named tables and an unknown id yields an empty sequence.
 */
using System.Linq;
using System.Threading;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.IncrementalLoad
{
    public interface IPipelineHistoryTableIdsProvider
    {
        ILookup<DomainObjectId, NamedTableId> GetHistoryTableIds(IWarehouseCommandExecutor commandExecutor,
                                                                 CancellationToken cancellationToken);
    }
}
