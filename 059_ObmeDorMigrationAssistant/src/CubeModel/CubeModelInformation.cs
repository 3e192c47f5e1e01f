using System.Collections.Generic;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Relational;
using ObmeDor.MigrationAssistant.CubeSettings;

namespace ObmeDor.MigrationAssistant.CubeModel;

/// <summary>
/// What the import reads from a cube's database (CubeModelLoader): the data source view's tables, the dimensions and
/// the first cube's measure groups. The modeller's import jobs find each by the table it reads.
/// </summary>
public record CubeModelInformation(
    IReadOnlyList<CubeModelDsvTableInformation> Tables,
    IReadOnlyList<CubeModelDimensionInformation> Dimensions,
    IReadOnlyList<CubeModelMeasureGroupInformation> MeasureGroups);

/// <summary>A data source view table: its columns, its calculations, its date value and dimension key lookup columns.</summary>
public record CubeModelDsvTableInformation(
    CxTableId TableId,
    IReadOnlyList<CubeModelDsvColumnInformation> DsvColumns,
    IReadOnlyList<CubeModelCalculatedColumnInformation> CalculatedColumns,
    IReadOnlyList<CubeModelDateValueColumnInformation> DateValueColumns,
    IReadOnlyList<CubeModelDsvLookupInformation> DimensionFkColumns);

/// <summary>A column's data type is null where it can't be converted.</summary>
public record CubeModelDsvColumnInformation(string ColumnName, DataType DataType, string SpecialColumnType);

/// <summary>A column holding the date part of the table's column <see cref="SourceColumn"/>.</summary>
public record CubeModelDateValueColumnInformation(string ColumnName, string SourceColumn);

/// <summary>A column "key - dimension table" that looks a table's column up in a dimension's table.</summary>
public record CubeModelDsvLookupInformation(string ColumnName, string DimensionTableId, string TableColumnName);

public record CubeModelDimensionInformation(
    string Id,
    string Name,
    string Caption,
    CxTableId DsvTableId,
    bool LiteMode,
    IReadOnlyList<CubeModelAttributeInformation> Attributes,
    IReadOnlyList<CubeModelHierarchyInformation> Hierarchies);

public record CubeModelHierarchyInformation(string Name, string Caption, IReadOnlyList<CubeModelHierarchyLevelInformation> Levels);

/// <summary>A level names the attribute (by id) it shows; the key attribute's level is the hierarchy's leaf.</summary>
public record CubeModelHierarchyLevelInformation(string Name, string SourceAttribute, bool IsKeyAttribute);

public record CubeModelMeasureGroupInformation(
    string Id,
    string Name,
    string Caption,
    CxTableId DsvTableId,
    IReadOnlyList<CubeModelMeasureInformation> Measures,
    IReadOnlyList<CubeModelRelationshipInformation> Relationships);

/// <summary>A measure's source column is null where it counts rows.</summary>
public record CubeModelMeasureInformation(
    string Id,
    string Name,
    string Caption,
    string SourceColumn,
    MeasureAggregationType AggregationType,
    bool IsCountMeasure);

/// <summary>A measure group's regular relationship to a cube dimension, by the fact table's key columns.</summary>
public record CubeModelRelationshipInformation(string Id, string Name, string DimensionId, IReadOnlyList<string> ForeignKeyColumns);
