/*
 * Declares updating pipeline analytics for one calculated column, given its hydrated calculation
 * settings.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface ICalculatedColumnAnalyticsUpdater
{
    void UpdateCalculatedColumnAnalytics(IPipeline pipeline, IHydratedCalculationSettings calculation);
}
