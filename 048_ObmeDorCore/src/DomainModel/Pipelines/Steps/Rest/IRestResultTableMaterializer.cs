/*
 * Synchronously writes a REST step's results for a pipeline through the given warehouse executor,
 * guided by the materialize info, and can be cancelled.
 */
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest
{
    public interface IRestResultTableMaterializer 
    {
        void Materialize(IPipeline pipeline,
            IRestStep restStep,
            MaterializeInfo materializeInfo,
            IWarehouseCommandExecutor executor,
            ILogger logger,
            CancellationToken cancellationToken);
    }
}
