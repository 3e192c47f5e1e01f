/*
 * Contract for populating analytics for a single column; unlike the attribute and measure
 * populators, it takes the cube relationships as a read-only list rather than an enumerable.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.Analytics.AnalyticsPopulation;

public interface IColumnAnalyticsPopulator
{
  void Populate(
    Relational.IColumn column, 
    IStepDataInfo dataInfo, 
    IReadOnlyList<ICubeRelationship> cubeRelationships,
    IPipelineAnalytics analytics);
}
