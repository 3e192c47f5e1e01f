/*
 * Time buckets for a forecasting step, from yearly down to weekly.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting
{
    public enum ForecastingGranularity
    {
        Year,
        Semester,
        Quarter,
        Month,
        Week
    }
}
