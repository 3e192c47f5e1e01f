/*
 * Synchronously publishes a forecasting step's result table for a pipeline through a warehouse
 * command executor, using the model process options.
 */
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting
{
    public interface IForecastingResultTablePublisher
    {
        void Publish(IPipeline pipeline, 
            IForecastingStep step,
            IWarehouseCommandExecutor commandExecutor, 
            ModelProcessOptions modelProcessOptions,  
            ILogger logger, 
            CancellationToken cancellationToken);
    }
}
