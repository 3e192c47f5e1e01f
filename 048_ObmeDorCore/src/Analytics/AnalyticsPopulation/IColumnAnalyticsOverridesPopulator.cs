/*
 * Per-column counterpart of the overrides populator: it applies analytics overrides for one
 * column, with both the pipeline schema and the source schema available.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.Analytics.AnalyticsPopulation;

public interface IColumnAnalyticsOverridesPopulator
{
  void Populate(
    IPipelineAnalytics analytics,
    IPipelineTableSchema pipelineSchema,
    IPipelineTableSchema sourceSchema,
    IColumn column,
    AnalyticsOverrides analyticsOverrides);
}
