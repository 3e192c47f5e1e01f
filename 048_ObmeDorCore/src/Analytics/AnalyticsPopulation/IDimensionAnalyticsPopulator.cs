/*
 * Contract for populating a pipeline's dimension analytics from that pipeline's table schema.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.Analytics.AnalyticsPopulation;

public interface IDimensionAnalyticsPopulator
{
  void Populate(
    IPipeline pipeline,
    IPipelineTableSchema pipelineSchema);
}
