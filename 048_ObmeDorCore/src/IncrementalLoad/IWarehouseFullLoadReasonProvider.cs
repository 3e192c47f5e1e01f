/*
 * Derives an IFullLoadReason from a pipeline and its input warehouse schema alone, with no
 * executor or cancellation token.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.IncrementalLoad
{
    public interface IWarehouseFullLoadReasonProvider
    {
        IFullLoadReason GetStaticFullLoadReason(IPipeline pipeline, WarehouseTableSchema inputSchema);
    }
}
