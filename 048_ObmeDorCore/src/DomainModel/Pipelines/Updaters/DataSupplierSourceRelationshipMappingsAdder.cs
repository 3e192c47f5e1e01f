using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;
using ObmeDor.Core.Relational;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

/// <summary>
/// Adds relationship mappings for DataSupplier relationships to link data between source and target pipelines based on shared DataSupplier columns.
/// </summary>
[SingleInstance(As = new[] { typeof(IDataSupplierSourceRelationshipMappingsAdder) })]
public class DataSupplierSourceRelationshipMappingsAdder : IDataSupplierSourceRelationshipMappingsAdder
{
  /// <summary>
  /// Adds the mappings for the specified relationship based on shared DataSupplier columns.
  /// </summary>
  /// <param name="relationship">The relationship to add mappings to.</param>
  public void AddMappings(IDetectedRelationship relationship)
  {
    // Only columns present in both the foreign key and primary key schemas produce a mapping, so a
    // relationship may receive zero, one or two mappings. Nothing is removed or deduplicated here.
    DataSupplierColumns
      .Select(id => CreateMappingIfColumnExistsInBothPipelines(relationship, id))
      .NotNull()
      .ForEach(relationship.AddMapping);
  }

  private static DetectedRelationshipMapping? CreateMappingIfColumnExistsInBothPipelines(
    IDetectedRelationship relationship, ColumnId dataSupplierColumnId)
  {
    // The schema indexer is treated as returning null for a missing column, which is how a
    // pipeline without DataSupplier columns is skipped.
    var foreignKeyColumn = relationship.ForeignKey.Schema[dataSupplierColumnId];
    var primaryKeyColumn = relationship.PrimaryKey.Schema[dataSupplierColumnId];
    if (foreignKeyColumn is null || primaryKeyColumn is null)
    {
      return null;
    }

    return CreateColumnMapping(foreignKeyColumn, primaryKeyColumn);
  }

  // The foreign key side references a local column and the primary key side a column state,
  // matching the two expression kinds a detected mapping pairs.
  private static DetectedRelationshipMapping CreateColumnMapping(IColumn foreignKey, IColumn primaryKey)
  {
    var foreignKeyExpression = new FlexibleRelationshipForeignKeyColumnClauseExpression(
      new LocalColumnReference(foreignKey));
    var primaryKeyExpression = new FlexibleRelationshipPrimaryKeyColumnClauseExpressionState(
      new ColumnReferenceState(primaryKey));
    return new DetectedRelationshipMapping(foreignKeyExpression, primaryKeyExpression);
  }

  // Order here sets the order in which mappings are added: data source first, then source table.
  private static IEnumerable<ColumnId> DataSupplierColumns =>
  [
    DataSupplierTransformSchema.DataSourceColumnId,
    DataSupplierTransformSchema.SourceTableColumnId
  ];
}
