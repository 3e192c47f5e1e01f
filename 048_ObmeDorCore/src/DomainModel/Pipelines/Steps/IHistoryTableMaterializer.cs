/*
 * Materializes one history step's table through a warehouse command executor, with a logger and a
 * cancellation token.
 */
using System.Threading;
using Serilog;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IHistoryTableMaterializer
    {
        void Materialize(IPipeline pipeline, IHistoryStep step, IWarehouseCommandExecutor executor, ILogger logger, CancellationToken cancellationToken);
    }
}
