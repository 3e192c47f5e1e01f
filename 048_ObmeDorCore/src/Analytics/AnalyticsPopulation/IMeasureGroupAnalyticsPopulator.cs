/*
 * Contract for populating a pipeline's measure group analytics from its table schema; same
 * argument shape as the dimension populator.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.Analytics.AnalyticsPopulation;

public interface IMeasureGroupAnalyticsPopulator
{
  void Populate(
    IPipeline pipeline,
    IPipelineTableSchema pipelineSchema);
}
