/*
 * Contract for populating measure analytics for one column; it takes the same arguments as the
 * attribute populator, with the data info parameter named as a provider.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.Analytics.AnalyticsPopulation;

public interface IMeasureAnalyticsPopulator
{
  void Populate(
    Relational.IColumn column,
    IStepDataInfo dataInfoProvider,
    IEnumerable<ICubeRelationship> cubeRelationships,
    IPipelineAnalytics analytics);
}
