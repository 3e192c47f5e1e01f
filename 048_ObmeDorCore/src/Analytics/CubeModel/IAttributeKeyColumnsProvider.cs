/*
 * Resolves cube attribute key columns from a pipeline and its table schema.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.Analytics.CubeModel;

public interface IAttributeKeyColumnsProvider
{
  /// <summary>
  /// Key columns for the attribute built on the given column; the result is a list, so there can be
  /// more than one.
  /// </summary>
  IReadOnlyList<Relational.IColumn> GetAttributeKeyColumns(
    IPipeline pipeline,
    IPipelineTableSchema pipelineSchema,
    Relational.IColumn column);

  /// <summary>
  /// Key columns of the pipeline's key attribute, returned as warehouse table columns rather than
  /// generic columns.
  /// </summary>
  IReadOnlyList<Relational.WarehouseTableColumn> GetKeyAttributeKeyColumns(
    IPipeline pipeline,
    IPipelineTableSchema pipelineSchema);
}
