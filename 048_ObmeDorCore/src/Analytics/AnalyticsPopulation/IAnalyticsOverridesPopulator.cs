/*
 * Contract for applying analytics overrides to a pipeline's analytics, with both the pipeline's
 * table schema and its source schema in hand.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.Analytics.AnalyticsPopulation;

public interface IAnalyticsOverridesPopulator
{
  void Populate(
    IPipelineAnalytics analytics,
    IPipelineTableSchema pipelineSchema,
    IPipelineTableSchema sourceSchema,
    AnalyticsOverrides analyticsOverrides);
}
