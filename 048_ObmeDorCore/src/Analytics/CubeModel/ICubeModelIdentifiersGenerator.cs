/*
 * Produces the typed ids and names of cube-model objects: dimensions, attributes, hierarchies,
 * measure groups, measures, tables and columns. They are derived from pipelines, columns,
 * hierarchy analytics and relationships. Ids and names mostly come in matching pairs. Overloads
 * let one kind of id come from several sources; for example, a cube dimension id can come from a
 * pipeline or from any of three relationship kinds.
 */
using ObmeDor.CubeModel;
using ObmeDor.Core.Cube;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.Analytics.CubeModel;

public interface ICubeModelIdentifiersGenerator
{
  /// <summary>
  /// Id and name for an ordinary attribute, derived from its column alone.
  /// </summary>
  AttributeId GenerateAttributeId(Relational.IColumn column);
  AttributeName GenerateAttributeName(Relational.IColumn column);

  /// <summary>
  /// Four overloads: one for a pipeline's own cube dimension, and three for cube dimensions reached
  /// through cube, reporting or reference relationships.
  /// </summary>
  CubeDimensionId GenerateCubeDimensionId(IPipeline pipeline);
  CubeDimensionId GenerateCubeDimensionId(ICubeRelationship relationship);
  CubeDimensionId GenerateCubeDimensionId(IResolvedReportingRelationship relationship);
  CubeDimensionId GenerateCubeDimensionId(ResolvedReferenceRelationship relationship);
  /// <summary>
  /// The key attribute's id and name come from the pipeline alone, not from a column.
  /// </summary>
  AttributeId GenerateKeyAttributeId(IPipeline pipeline);
  AttributeName GenerateKeyAttributeName(IPipeline pipeline);

  /// <summary>
  /// The name overloads mirror the four cube dimension id overloads, one per source kind.
  /// </summary>
  CubeDimensionName GenerateCubeDimensionName(IPipeline pipeline);
  CubeDimensionName GenerateCubeDimensionName(ICubeRelationship relationship);
  CubeDimensionName GenerateCubeDimensionName(IResolvedReportingRelationship relationship);
  CubeDimensionName GenerateCubeDimensionName(ResolvedReferenceRelationship relationship);

  /// <summary>
  /// Level attribute ids and names depend on the hierarchy analytics as well as the column.
  /// </summary>
  AttributeId GenerateNaturalHierarchyLevelAttributeId(
    IHierarchyAnalytics hierarchyAnalytics,
    Relational.IColumn column);
  AttributeName GenerateNaturalHierarchyLevelAttributeName(
    IHierarchyAnalytics hierarchyAnalytics,
    Relational.IColumn column);
  /// <summary>
  /// Order-by attributes take the hierarchy, the level column and the column it is ordered by.
  /// </summary>
  AttributeId GenerateNaturalHierarchyOrderByAttributeId(
    IHierarchyAnalytics hierarchyAnalytics,
    Relational.IColumn levelColumn,
    Relational.IColumn orderByColumn);
  AttributeName GenerateNaturalHierarchyOrderByAttributeName(
    IHierarchyAnalytics hierarchyAnalytics,
    Relational.IColumn levelColumn,
    Relational.IColumn orderByColumn);
  /// <summary>
  /// Dimension id and name, a separate type pair from the cube dimension ones above, both derived
  /// from the pipeline.
  /// </summary>
  DimensionId GenerateDimensionId(IPipeline pipeline);
  DimensionName GenerateDimensionName(IPipeline pipeline);
  /// <summary>
  /// Hierarchy id and name come from the hierarchy analytics, while the level name comes from a
  /// column alone.
  /// </summary>
  ObmeDor.CubeModel.HierarchyId GenerateHierarchyId(IHierarchyAnalytics hierarchy);
  HierarchyName GenerateHierarchyName(IHierarchyAnalytics hierarchy);
  HierarchyLevelName GenerateHierarchyLevelName(Relational.IColumn column);
  MeasureGroupId GenerateMeasureGroupId(IPipeline pipeline);
  MeasureGroupName GenerateMeasureGroupName(IPipeline pipeline);
  /// <summary>
  /// The table id comes from the pipeline.
  /// </summary>
  CTableId GenerateTableId(IPipeline pipeline);
  /// <summary>
  /// Column name overloads cover generic, warehouse table and calculated columns; measure column
  /// names also take the pipeline.
  /// </summary>
  CColumnName GenerateColumnName(Relational.IColumn column);
  CColumnName GenerateColumnName(Relational.WarehouseTableColumn column);
  CColumnName GenerateColumnName(CalculatedColumn column);
  CColumnName GenerateMeasureColumnName(IPipeline pipeline, Relational.IColumn column);

  /// <summary>
  /// The count measure id comes from the pipeline, while its name comes from the pipeline
  /// analytics.
  /// </summary>
  CMeasureId GenerateCountMeasureId(IPipeline pipeline);
  CMeasureId GenerateColumnMeasureId(IPipeline pipeline, IColumnWithAnalytics column);
  
  CMeasureName GenerateCountMeasureName(IPipelineAnalytics analytics);
  /// <summary>
  /// Column measure names also take a bare-display-name flag, named like the one documented on
  /// measure group generation.
  /// </summary>
  CMeasureName GenerateColumnMeasureName(
    IPipeline pipeline,
    IColumnWithAnalytics column,
    bool useBareDisplayNamesForMeasures);
    
  /// <summary>
  /// Intermediate granularity attribute ids have three overloads (reference, resolved reference and
  /// smart reference relationships), while names have only two, with no resolved-reference
  /// overload.
  /// </summary>
  AttributeId GenerateIntermediateGranularityAttributeId(
    IReferenceRelationship referenceRelationship);
  AttributeId GenerateIntermediateGranularityAttributeId(
    ResolvedReferenceRelationship referenceRelationship);
  AttributeId GenerateIntermediateGranularityAttributeId(
    SmartReferenceRelationship smartReferenceRelationship);
  AttributeName GenerateIntermediateGranularityAttributeName(
    IReferenceRelationship referenceRelationship);
  AttributeName GenerateIntermediateGranularityAttributeName(
    SmartReferenceRelationship smartReferenceRelationship);
}
