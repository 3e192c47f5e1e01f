/*
 * For a relationship that the history judge says points to a history pipeline, fills in
 * HistoryRevisionInferenceColumn when it is unset or no longer resolves against the pipeline
 * schema. The first choice comes from the foreign key of the first default, single-mapping
 * relationship to a date pipeline; failing that, the first warehouse-modified-time column in the
 * schema is used; if neither exists the property is set to null.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using Pelvazo.Utilities;
using System.Linq;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

/// <summary>
/// Sets the HistoryRevisionInferenceColumn for history relationships if it's not already set.
/// </summary>
[SingleInstance(As = new[] { typeof(IDefaultRevisionInferenceColumnSetter) })]
public class DefaultRevisionInferenceColumnSetter : IDefaultRevisionInferenceColumnSetter
{
  private readonly IHistoryRelationshipJudge _historyRelationshipJudge;
  private readonly IPipelineTypeJudge _pipelineTypeJudge;

  public DefaultRevisionInferenceColumnSetter(
    IHistoryRelationshipJudge historyRelationshipJudge,
    IPipelineTypeJudge pipelineTypeJudge)
  {
    _historyRelationshipJudge = historyRelationshipJudge;
    _pipelineTypeJudge = pipelineTypeJudge;
  }

  public void SetRevisionInferenceColumnIfEmpty(IPipeline pipeline, ICubeRelationship relationship)
  {
    if (_historyRelationshipJudge.IsRelationshipToHistoryPipeline(relationship) && IsRevisionInferenceColumnMissing(pipeline, relationship))
    {
      relationship.HistoryRevisionInferenceColumn =
        CreateReferenceToDateRelationshipForeignKey(pipeline)
        ?? CreateReferenceToTimestampColumn(pipeline);
    }
  }

  private ILocalColumnReference? CreateReferenceToDateRelationshipForeignKey(IPipeline pipeline)
  {
    var column = GetDefaultDateRelationshipMappedColumn(pipeline);
    var parent = column?.ParentColumnId.Safe(id => pipeline.Schema[id]);

    // Preference order: the mapped column if it is DateTime, else its parent column in the schema
    // if that is DateTime, else the mapped column whatever its type.
    if (column?.DataType is DateTimeDataType)
    {
      return new LocalColumnReference(column);
    }

    if (parent?.DataType is DateTimeDataType)
    {
      return new LocalColumnReference(parent);
    }

    return column.Safe(c => new LocalColumnReference(c));
  }

  private IColumn? GetDefaultDateRelationshipMappedColumn(IPipeline pipeline)
  {
    // Foreign keys that do not resolve in the pipeline schema are dropped before the first one is
    // taken.
    return pipeline.CubeRelationships
      .Where(r => r.IsDefaultRelationship)
      .Where(r => r.ResolvePrimaryKey().Safe(_pipelineTypeJudge.IsDatePipeline))
      .Where(r => r.Mappings.IsSingular())
      .Select(r => r.Mappings.Single().ForeignKey)
      .Select(r => r.Resolve(pipeline.Schema))
      .NotNull()
      .FirstOrDefault();
  }

  private static ILocalColumnReference? CreateReferenceToTimestampColumn(IPipeline pipeline)
  {
    return pipeline.Schema.Columns
      .Where(c => c.IsWarehouseModifiedTimeColumn())
      .Select(c => new LocalColumnReference(c))
      .FirstOrDefault();
  }

  private static bool IsRevisionInferenceColumnMissing(IPipeline pipeline, ICubeRelationship relationship)
  {
    // Counts as missing both when no reference is set and when the set reference no longer
    // resolves in the schema.
    return relationship.HistoryRevisionInferenceColumn?.Resolve(pipeline.Schema) is null;
  }
}
