/*
 * A step whose ForecastingSettings can be both read and replaced.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IForecastingStep : IStep
    {
        ForecastingSettings ForecastingSettings { get; set; }
    }
}
