/*
 * Builds the ids and names of cube model objects (attributes, dimensions, cube dimensions,
 * hierarchies, levels, measure groups, tables, columns and measures) from pipelines, columns,
 * hierarchy analytics and relationships. Ids mostly come from a pipeline's Id or a column's Id,
 * and names from database names or default-culture values. Each relationship overload sends a
 * default relationship back through GenerateCubeDimensionId or GenerateCubeDimensionName with its
 * primary key, and builds other relationships' values from the relationship name.
 * Intermediate-granularity attributes reuse those cube dimension values plus a fixed suffix. The
 * class keeps no state beyond its constants, so calls need no order.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Cube;
using ObmeDor.Core.Relational;
using CubeDimensionId = ObmeDor.CubeModel.CubeDimensionId;
using CubeDimensionName = ObmeDor.CubeModel.CubeDimensionName;

namespace ObmeDor.Core.Analytics.CubeModel;

/// <summary>
///     Generates strongly typed identifiers for cube model entities, ensuring that the same identifier doesn't get
///     generated for two distinct entities and that the same identifier is always generated for a given entity.
///     One or more assumptions is required to generate an identifier for the given object and if the method fails to generate
///     an identifier
///     then the underlying model is faulty and identifiers cannot be generated for the given requirements.
/// </summary>
[SingleInstance(
    As = [typeof(ICubeModelIdentifiersGenerator)
    ])]
public class CubeModelIdentifiersGenerator : ICubeModelIdentifiersGenerator
{
    /// <summary>
    /// Fixed key attribute name returned by GenerateKeyAttributeName when the pipeline's
    /// DimensionAnalytics.LiteMode is set, in place of the primary-key column's database name.
    /// </summary>
    private const string PelvazoLiteModeKeyAttributeName = "Pelvazo_LiteMode_PK";
    /// <summary>
    /// Fixed key attribute id for lite mode, so every lite-mode pipeline gets this same key
    /// attribute id and no primary key is needed.
    /// </summary>
    private const string PelvazoLiteModeKeyAttributeId = "Pelvazo_LiteMode_PK_BFDFB3EC-2998-44D1-8B49-CEC59E23B5B7";
    /// <summary>
    /// Appended straight after the pipeline id in GenerateCountMeasureId; its leading space is the
    /// only separator, so the count measure id differs from a column measure id ("{pipeline.Id}
    /// {column.Id.Value}") by this fixed text.
    /// </summary>
    private const string PelvazoCountMeasureSuffix = " 4549DC0E-8B7F-4702-A261-4F8E085F55B9 Count";

    /// <summary>
    /// Used by the intermediate-granularity methods in the format "{x} {suffix}", so with this
    /// leading space two spaces end up between the cube dimension value and the text.
    /// </summary>
    private const string PelvazoIntermediateAttributeSuffix = " DAA24DC8-E70D-4D42-A979-B02261604A94 Intermediate";

    public ObmeDor.CubeModel.AttributeId GenerateAttributeId(IColumn column)
    {
        // The attribute id is the column id's raw value; GenerateHierarchyLevelId uses the same
        // value in another wrapper type.
        return new ObmeDor.CubeModel.AttributeId(column.Id.Value);
    }

    public ObmeDor.CubeModel.AttributeName GenerateAttributeName(IColumn column)
    {
        return new ObmeDor.CubeModel.AttributeName(column.Name.Database);
    }

    public ObmeDor.CubeModel.CubeDimensionId GenerateCubeDimensionId(IPipeline pipeline)
    {
        // The same pipeline.Id string also backs DimensionId, MeasureGroupId and CTableId; only
        // the wrapper type tells them apart.
        return new ObmeDor.CubeModel.CubeDimensionId(pipeline.Id.ToString()!);
    }

    public ObmeDor.CubeModel.CubeDimensionId GenerateCubeDimensionId(ICubeRelationship relationship)
    {
        //If we have o have a default relationship we want to generate an Id that is the same 
        //as our primary key to identify it as the Primary Cube Relationship
        if (relationship.IsDefaultRelationship)
        {
            // ICubeRelationship resolves its primary key through a method call, whereas the
            // resolved relationship overloads read a PrimaryKey property.
            return GenerateCubeDimensionId(relationship.ResolvePrimaryKey());
        }

        // Non-default relationships take their id from the upper-cased default-culture name, e.g.
        // "Ship Date" gives "SHIP DATE", so names differing only in case give the same id.
        return GenerateRolePlayingCubeDimensionId(relationship);
    }

    public ObmeDor.CubeModel.CubeDimensionId GenerateCubeDimensionId(IResolvedReportingRelationship relationship)
    {
        //If we have o have a default relationship we want to generate an Id that is the same 
        //as our primary key to identify it as the Primary Cube Relationship
        if (relationship.IsDefaultRelationship)
        {
            // Routes through the overload for the PrimaryKey value, so the result matches that
            // key's own cube dimension id.
            return GenerateCubeDimensionId(relationship.PrimaryKey);
        }

        return GenerateRolePlayingCubeDimensionId(relationship);
    }

    public ObmeDor.CubeModel.CubeDimensionId GenerateCubeDimensionId(ResolvedReferenceRelationship relationship)
    {
        //If we have o have a default relationship we want to generate an Id that is the same 
        //as our primary key to identify it as the Primary Cube Relationship
        if (relationship.IsDefaultRelationship)
        {
            // For reference relationships the primary key is taken from the inner
            // DimensionRelationship, not from the reference itself.
            return GenerateCubeDimensionId(relationship.DimensionRelationship.PrimaryKey);
        }

        return GenerateRolePlayingCubeDimensionId(relationship);
    }

    public ObmeDor.CubeModel.AttributeId GenerateKeyAttributeId(IPipeline pipeline)
    {
        // In lite mode the fixed id is returned without looking at the primary key; otherwise
        // PrimaryKeyColumn throws if the pipeline has none.
        return pipeline.Analytics.DimensionAnalytics.LiteMode
            ? new ObmeDor.CubeModel.AttributeId(PelvazoLiteModeKeyAttributeId)
            : GenerateAttributeId(PrimaryKeyColumn(pipeline, pipeline.Schema));
    }

    public ObmeDor.CubeModel.AttributeName GenerateKeyAttributeName(IPipeline pipeline)
    {
        return pipeline.Analytics.DimensionAnalytics.LiteMode
            ? new ObmeDor.CubeModel.AttributeName(PelvazoLiteModeKeyAttributeName)
            : GenerateAttributeName(PrimaryKeyColumn(pipeline, pipeline.Schema));
    }

    private static IColumn PrimaryKeyColumn(
        IPipeline pipeline,
        IPipelineTableSchema pipelineSchema)
    {
        // The primary key is held as a column id in the pipeline analytics and has to be looked up
        // in the schema to get the column.
        var column = pipeline.Analytics.PrimaryKeyColumnId;
        if (column == null)
        {
            // Thrown when the pipeline has no primary key; the message carries the pipeline's
            // display name.
            throw new PrimaryKeyColumnNotDefinedException($"Pipeline {pipeline.Name.Display} must have a primary key defined");
        }

        // Looked up through the schema indexer by column id; the result is returned unchecked.
        var primaryKeyColumn = pipelineSchema[column];
        return primaryKeyColumn;
    }

    private static CubeDimensionId GenerateRolePlayingCubeDimensionId(ICubeRelationship relationship)
    {
        // ToUpperInvariant makes the id independent of the current culture; the matching name
        // methods keep the original casing, so a role-playing dimension's id and name can differ
        // only in case.
        return new ObmeDor.CubeModel.CubeDimensionId(relationship.Name.DefaultCultureValue.ToUpperInvariant());
    }

    private static CubeDimensionId GenerateRolePlayingCubeDimensionId(IResolvedReportingRelationship relationship)
    {
        return new ObmeDor.CubeModel.CubeDimensionId(relationship.Name.DefaultCultureValue.ToUpperInvariant());
    }

    private static CubeDimensionId GenerateRolePlayingCubeDimensionId(
        ResolvedReferenceRelationship relationship)
    {
        return new ObmeDor.CubeModel.CubeDimensionId(relationship.Name.DefaultCultureValue.ToUpperInvariant());
    }

    public CubeDimensionName GenerateCubeDimensionName(IPipeline pipeline)
    {
        // Cube dimension, dimension and measure group names all use the derived pipeline name's
        // database form.
        return new CubeDimensionName(pipeline.DerivedPipelineName.Database);
    }

    public ObmeDor.CubeModel.CubeDimensionName GenerateCubeDimensionName(ICubeRelationship relationship)
    {
        //If we have o have a default relationship we want to generate a name that is the same 
        //as our primary key to identify it as the Primary Cube Relationship
        if (relationship.IsDefaultRelationship)
        {
            // Mirrors the id overload, so a default relationship's name equals the name of its
            // primary key's cube dimension.
            return GenerateCubeDimensionName(relationship.ResolvePrimaryKey());
        }

        return GenerateRolePlayingCubeDimensionName(relationship);
    }

    public ObmeDor.CubeModel.CubeDimensionName GenerateCubeDimensionName(
        IResolvedReportingRelationship relationship)
    {
        //If we have o have a default relationship we want to generate a name that is the same 
        //as our primary key to identify it as the Primary Cube Relationship
        if (relationship.IsDefaultRelationship)
        {
            return GenerateCubeDimensionName(relationship.PrimaryKey);
        }

        return GenerateRolePlayingCubeDimensionName(relationship);
    }

    public ObmeDor.CubeModel.CubeDimensionName GenerateCubeDimensionName(
        ResolvedReferenceRelationship relationship)
    {
        //If we have o have a default relationship we want to generate a name that is the same 
        //as our primary key to identify it as the Primary Cube Relationship
        if (relationship.IsDefaultRelationship)
        {
            return GenerateCubeDimensionName(relationship.DimensionRelationship.PrimaryKey);
        }

        return GenerateRolePlayingCubeDimensionName(relationship);
    }

    public ObmeDor.CubeModel.AttributeId GenerateNaturalHierarchyLevelAttributeId(
        IHierarchyAnalytics hierarchyAnalytics,
        IColumn column)
    {
        // Hierarchy id and column id are joined with no separator, e.g. hierarchy "H1" and column
        // "C2" give "H1C2"; the id includes the hierarchy so the same column can be a level in
        // several hierarchies.
        return new ObmeDor.CubeModel.AttributeId($"{hierarchyAnalytics.Id}{column.Id.Value}");
    }

    public ObmeDor.CubeModel.AttributeName GenerateNaturalHierarchyLevelAttributeName(
        IHierarchyAnalytics hierarchyAnalytics,
        IColumn column)
    {
        // Same joining as the id, but with the column's database name instead of its id.
        return new ObmeDor.CubeModel.AttributeName($"{hierarchyAnalytics.Id}{column.Name.Database}");
    }

    public ObmeDor.CubeModel.AttributeId GenerateNaturalHierarchyOrderByAttributeId(
        IHierarchyAnalytics hierarchyAnalytics,
        IColumn levelColumn,
        IColumn orderByColumn)
    {
        // "_OrderBy_" separates the level column from the ordering column, e.g. "H1C2_OrderBy_C3".
        return new ObmeDor.CubeModel.AttributeId($"{hierarchyAnalytics.Id}{levelColumn.Id.Value}_OrderBy_{orderByColumn.Id.Value}");
    }

    public ObmeDor.CubeModel.AttributeName GenerateNaturalHierarchyOrderByAttributeName(
        IHierarchyAnalytics hierarchyAnalytics,
        IColumn levelColumn,
        IColumn orderByColumn)
    {
        return new ObmeDor.CubeModel.AttributeName($"{hierarchyAnalytics.Id}{levelColumn.Name.Database}_OrderBy_{orderByColumn.Name.Database}");
    }

    public ObmeDor.CubeModel.DimensionId GenerateDimensionId(IPipeline pipeline)
    {
        return new ObmeDor.CubeModel.DimensionId(pipeline.Id.ToString()!);
    }

    public ObmeDor.CubeModel.DimensionName GenerateDimensionName(IPipeline pipeline)
    {
        return new ObmeDor.CubeModel.DimensionName(pipeline.DerivedPipelineName.Database);
    }

    public ObmeDor.CubeModel.HierarchyId GenerateHierarchyId(IHierarchyAnalytics hierarchy)
    {
        return new ObmeDor.CubeModel.HierarchyId(hierarchy.Id);
    }

    public ObmeDor.CubeModel.HierarchyName GenerateHierarchyName(IHierarchyAnalytics hierarchy)
    {
        // Hierarchy names use the default-culture value of the localized name, not a database
        // name.
        return new ObmeDor.CubeModel.HierarchyName(hierarchy.Name.DefaultCultureValue);
    }

    public ObmeDor.CubeModel.HierarchyLevelName GenerateHierarchyLevelName(IColumn column)
    {
        return new ObmeDor.CubeModel.HierarchyLevelName(column.Name.Database);
    }

    public ObmeDor.CubeModel.MeasureGroupId GenerateMeasureGroupId(IPipeline pipeline)
    {
        return new ObmeDor.CubeModel.MeasureGroupId(pipeline.Id.ToString()!);
    }

    public ObmeDor.CubeModel.MeasureGroupName GenerateMeasureGroupName(IPipeline pipeline)
    {
        return new ObmeDor.CubeModel.MeasureGroupName(pipeline.DerivedPipelineName.Database);
    }

    public ObmeDor.CubeModel.HierarchyLevelId GenerateHierarchyLevelId(IColumn column)
    {
        return new ObmeDor.CubeModel.HierarchyLevelId(column.Id.Value);
    }

    private static ObmeDor.CubeModel.CubeDimensionName GenerateRolePlayingCubeDimensionName(
        ICubeRelationship relationship)
    {
        return new ObmeDor.CubeModel.CubeDimensionName(relationship.Name.DefaultCultureValue);
    }

    private static ObmeDor.CubeModel.CubeDimensionName GenerateRolePlayingCubeDimensionName(
        IResolvedReportingRelationship relationship)
    {
        return new ObmeDor.CubeModel.CubeDimensionName(relationship.Name.DefaultCultureValue);
    }

    private static ObmeDor.CubeModel.CubeDimensionName GenerateRolePlayingCubeDimensionName(
        ResolvedReferenceRelationship relationship)
    {
        return new ObmeDor.CubeModel.CubeDimensionName(relationship.Name.DefaultCultureValue);
    }

    public ObmeDor.CubeModel.CTableId GenerateTableId(IPipeline pipeline)
    {
        return new ObmeDor.CubeModel.CTableId(pipeline.Id.ToString()!);
    }

    public ObmeDor.CubeModel.CColumnName GenerateColumnName(IColumn column)
    {
        return new ObmeDor.CubeModel.CColumnName(column.Name.Database);
    }

    public ObmeDor.CubeModel.CColumnName GenerateColumnName(WarehouseTableColumn column)
    {
        return new ObmeDor.CubeModel.CColumnName(column.Name);
    }

    public ObmeDor.CubeModel.CColumnName GenerateColumnName(CalculatedColumn column)
    {
        return new ObmeDor.CubeModel.CColumnName(column.Name);
    }

    public ObmeDor.CubeModel.CColumnName GenerateMeasureColumnName(IPipeline pipeline, IColumn column)
    {
        // Under TrackChanges the measure column name comes from
        // ChangeTrackingCompensatingView.MeasureName; every other materialization mode uses the
        // column's database name.
        return pipeline.MaterializationMode == PipelineMaterializationMode.TrackChanges
            ? new ObmeDor.CubeModel.CColumnName(ChangeTrackingCompensatingView.MeasureName(column))
            : GenerateColumnName(column);
    }

    public ObmeDor.CubeModel.CMeasureId GenerateCountMeasureId(IPipeline pipeline)
    {
        return new ObmeDor.CubeModel.CMeasureId($"{pipeline.Id}{PelvazoCountMeasureSuffix}");
    }

    public ObmeDor.CubeModel.CMeasureId GenerateColumnMeasureId(
            IPipeline pipeline,
            IColumnWithAnalytics column)
    {
        return new ObmeDor.CubeModel.CMeasureId($"{pipeline.Id} {column.Id.Value}");
    }

    public ObmeDor.CubeModel.CMeasureName GenerateCountMeasureName(IPipelineAnalytics analytics)
    {
        // Count measure names come from the analytics' CountMeasureName, not from the pipeline
        // name.
        return new ObmeDor.CubeModel.CMeasureName(analytics.CountMeasureName.DefaultCultureValue);
    }

    public ObmeDor.CubeModel.CMeasureName GenerateColumnMeasureName(
        IPipeline pipeline,
        IColumnWithAnalytics column,
        bool useBareDisplayNamesForMeasures)
    {
        // With bare display names the column's display value is used as is, ignoring
        // MeasureAnalytics.Name.
        if (useBareDisplayNamesForMeasures)
        {
            return new ObmeDor.CubeModel.CMeasureName(column.Name.Display.Value);
        }

        // A null or empty MeasureAnalytics.Name falls back to "{pipeline database name} {column
        // database name}", e.g. "Sales Amount"; otherwise the configured name is used.
        return new ObmeDor.CubeModel.CMeasureName(string.IsNullOrEmpty(column.MeasureAnalytics.Name) ? $"{pipeline.DerivedPipelineName.Database} {column.Name.Database}" : column.MeasureAnalytics.Name);
    }

    public ObmeDor.CubeModel.AttributeId GenerateIntermediateGranularityAttributeId(
        IReferenceRelationship referenceRelationship)
    {
        // The referenced dimension is taken as an ICubeRelationship and passed to
        // GenerateCubeDimensionId, so the default and role-playing rule also applies here.
        var referencedRelationship = referenceRelationship.ReferencedDimension.OfType<ICubeRelationship>().OrNull()!;
        var cubeDimensionId = GenerateCubeDimensionId(referencedRelationship);
        return new ObmeDor.CubeModel.AttributeId($"{cubeDimensionId} {PelvazoIntermediateAttributeSuffix}");
    }

    public ObmeDor.CubeModel.AttributeId GenerateIntermediateGranularityAttributeId(
        ResolvedReferenceRelationship referenceRelationship)
    {
        var referencedRelationship = referenceRelationship.DimensionRelationship;
        // Uses the inner DimensionRelationship, so the id is built from the referenced dimension's
        // cube dimension id, the same way as the IReferenceRelationship overload.
        var cubeDimensionId = GenerateCubeDimensionId(referencedRelationship);
        return new ObmeDor.CubeModel.AttributeId($"{cubeDimensionId} {PelvazoIntermediateAttributeSuffix}");
    }

    public ObmeDor.CubeModel.AttributeId GenerateIntermediateGranularityAttributeId(
        SmartReferenceRelationship smartReferenceRelationship)
    {
        // A smart reference already carries its cube dimension, so no default or role-playing rule
        // is applied here.
        var cubeDimensionId = smartReferenceRelationship.ReferencedCubeDimension;
        return new ObmeDor.CubeModel.AttributeId($"{cubeDimensionId} {PelvazoIntermediateAttributeSuffix}");
    }

    public ObmeDor.CubeModel.AttributeName GenerateIntermediateGranularityAttributeName(
        IReferenceRelationship referenceRelationship)
    {
        var referencedRelationship =
            referenceRelationship.ReferencedDimension.OfType<ICubeRelationship>().OrNull()!;
        // Same rule as the id overload, but built on the cube dimension name.
        var cubeDimensionName = GenerateCubeDimensionName(referencedRelationship);
        return new ObmeDor.CubeModel.AttributeName($"{cubeDimensionName} {PelvazoIntermediateAttributeSuffix}");
    }

    public ObmeDor.CubeModel.AttributeName GenerateIntermediateGranularityAttributeName(
        SmartReferenceRelationship smartReferenceRelationship)
    {
        var cubeDimensionId = smartReferenceRelationship.ReferencedCubeDimension;
        // Uses the same ReferencedCubeDimension value as the id overload, so for smart references
        // the attribute id and name have the same text.
        return new ObmeDor.CubeModel.AttributeName($"{cubeDimensionId} {PelvazoIntermediateAttributeSuffix}");
    }

    /// <summary>
    /// Exception thrown when a primary key column is not defined for a pipeline
    /// </summary>
    private class PrimaryKeyColumnNotDefinedException : Exception
    {
        /// <summary>
        /// Private to this class and thrown only from PrimaryKeyColumn.
        /// </summary>
        internal PrimaryKeyColumnNotDefinedException(string message)
            : base(message)
        {
        }
    }
}
