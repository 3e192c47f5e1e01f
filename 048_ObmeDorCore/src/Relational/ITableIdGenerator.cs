/*
 * Shared id generator that returns plain ITableId for warehouse, history, REST result, forecasting
 * and process timestamp tables. The factory makes one for processing or one for preview, and the
 * preview one is bound to a command executor.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Relational
{
    public interface ITableIdGenerator
    {
        ITableId CreateWarehouseTableId(IPipeline pipeline);
        /// <summary>
        /// Takes the pipeline as well as the step, like the preview generator, unlike
        /// IProcessTableIdGenerator.
        /// </summary>
        ITableId CreateHistoryTableId(IPipeline pipeline, IHistoryStep historyStep);
        ITableId CreateRestResultTableId(IPipeline pipeline, RestSettings restSettings);
        ITableId CreateForecastingResultTableId(ForecastingSettings forecastingSettings);
        ITableId CreateProcessTimestampTableId();
    }

    public interface ITableIdGeneratorFactory
    {
        ITableIdGenerator CreateForProcess();
        ITableIdGenerator CreateForPreview(IWarehouseCommandExecutor executor);        
    }
}
