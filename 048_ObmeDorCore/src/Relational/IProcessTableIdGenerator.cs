/*
 * Creates the typed table and view ids for a processing run: warehouse, change tracking table and
 * view, history, REST result, forecasting result and process timestamp.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Relational
{
    public interface IProcessTableIdGenerator
    {
        IWarehouseTableId CreateWarehouseTableId(IPipeline pipeline);
        ChangeTrackingTableId CreateChangeTrackingTableId(IPipeline pipeline);
        ChangeTrackingViewId CreateChangeTrackingViewId(IPipeline pipeline);
        /// <summary>
        /// History and REST result ids come from the step or settings alone, without the pipeline
        /// that IPreviewTableIdGenerator needs.
        /// </summary>
        HistoryTableId CreateHistoryTableId(IHistoryStep historyStep);
        RestResultTableId CreateRestResultTableId(RestSettings restSettings);
        ForecastingResultTableId CreateForecastingResultTableId(ForecastingSettings forecastingSettings);
        ITableId CreateProcessTimestampTableId();
    }
}
