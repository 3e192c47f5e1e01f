/*
 * Picks the column that supplies an attribute's display name, from the column, its attribute
 * analytics and the pipeline schema.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.Analytics.CubeModel;

public interface IAttributeNameColumnProvider
{
  Relational.IColumn GetNameColumn(
    IPipelineTableSchema pipelineSchema,
    Relational.IColumn column,
    IAttributeAnalytics columnAnalytics);
}
