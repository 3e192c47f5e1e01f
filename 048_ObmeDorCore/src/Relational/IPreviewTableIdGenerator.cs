/*
 * Creates table ids for preview runs. Warehouse, history and REST result ids are IPreviewTableId
 * values built with a temp table id provider. Forecasting result ids come from the settings alone.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Relational
{
    public interface IPreviewTableIdGenerator
    {
        IPreviewTableId CreatePreviewWarehouseTableId(IPipeline pipeline, IPreviewTempTableIdProvider tableIdProvider);
        IPreviewTableId CreatePreviewHistoryTableId(IPipeline pipeline,
            IHistoryStep historyStep, IPreviewTempTableIdProvider tableIdProvider);
        IPreviewTableId CreatePreviewRestResultTableId(IPipeline pipeline, RestSettings restSettings, IPreviewTempTableIdProvider tableIdProvider);
        /// <summary>
        /// Unlike the other methods, this takes no pipeline or provider and returns a
        /// ForecastingResultTableId.
        /// </summary>
        ForecastingResultTableId CreateForecastingResultTableId(ForecastingSettings forecastingSettings);
        /// <summary>
        /// Returns a plain ITableId for the process timestamp table, built with the provider.
        /// </summary>
        ITableId CreateProcessTimestampTableId(IPreviewTempTableIdProvider tableIdProvider);
    }
}
