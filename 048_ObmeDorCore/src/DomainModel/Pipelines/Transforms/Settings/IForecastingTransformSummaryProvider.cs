/*
 * Summarizes ForecastingSettings from the forecasting steps namespace into an
 * IWarehouseTransformSettingSummary.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public interface IForecastingTransformSummaryProvider
    {
        IWarehouseTransformSettingSummary SummarizeSettings(ForecastingSettings settings);
    }
}
