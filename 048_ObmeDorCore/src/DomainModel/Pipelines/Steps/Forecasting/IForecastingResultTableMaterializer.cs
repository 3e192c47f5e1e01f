/*
 * Asynchronously writes a forecasting step's results for a pipeline into the warehouse. The caller
 * passes the read-only model, the materialize info, a process timestamp, the command executor, a
 * logger and a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting
{
    public interface IForecastingResultTableMaterializer
    {
        Task Materialize(IPipeline pipeline, 
            IForecastingStep step,
            IReadOnlyModel model, 
            MaterializeInfo materializeInfo,
            ProcessTimeStamp timestamp,
            IWarehouseCommandExecutor executor, 
            ILogger logger,
            CancellationToken cancellationToken);
    }
}
