/*
 * Summarizes forecasting settings as the ids of the input time and value columns, using ?. so that
 * an unset column passes a null ColumnId into the string conversion.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

[SingleInstance(As = new[] {typeof(IForecastingTransformSummaryProvider)})]
public class ForecastingTransformSummaryProvider: IForecastingTransformSummaryProvider
{
    public IWarehouseTransformSettingSummary SummarizeSettings(ForecastingSettings settings)
    {
        return new ForecastingTransformSettingsSummary((string) settings.InputTimeColumn?.ColumnId, (string) settings.ValueColumn?.ColumnId);
    }
}
