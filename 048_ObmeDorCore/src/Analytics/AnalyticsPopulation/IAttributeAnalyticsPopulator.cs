/*
 * Contract for filling a pipeline's analytics for one relational column, using the step's data
 * info and the cube relationships passed in.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.Analytics.AnalyticsPopulation;

public interface IAttributeAnalyticsPopulator
{
  void Populate(
    Relational.IColumn column,
    IStepDataInfo dataInfo,
    IEnumerable<ICubeRelationship> cubeRelationships,
    IPipelineAnalytics analytics);
}
