/*
 * Describes a pipeline's semantic-layer settings as the assistant sees them: whether it acts as a
 * measure group or a dimension, the dimension's hierarchies, and each column's attribute and
 * measure settings. Each part with an Enabled flag has a Disabled value, and the pipeline-level
 * parts default to it, so an unset part reads as switched off rather than null. Columns are
 * referred to by their string ColumnId. CColumnWithAnalytics pairs a stored column's name and type
 * with the same attribute and measure settings.
 */
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Copilot.PipelineSummary;

/// <summary>
/// A pipeline's semantic-layer settings: its measure group, its dimension and its columns'.
/// </summary>
public record CPipelineAnalytics
{
    /// <summary>
    /// Both default to shared Disabled instances; being init-only, they are changed only by
    /// building a new record, for example with a with-expression.
    /// </summary>
    public CPipelineMeasureGroupAnalytics MeasureGroup { get; init; } = CPipelineMeasureGroupAnalytics.Disabled;
    public CPipelineDimensionAnalytics Dimension { get; init; } = CPipelineDimensionAnalytics.Disabled;
    public CColumnAnalytics[] ColumnAnalytics { get; init; } = [];
}

public record CPipelineMeasureGroupAnalytics
{
    public static CPipelineMeasureGroupAnalytics Disabled { get; } = new() { Enabled = false };
    public bool Enabled { get; init; }
    public bool? AddCountMeasure { get; init; }
    public string? CountMeasureName { get; init; }
}

public record CPipelineDimensionAnalytics
{
    public static CPipelineDimensionAnalytics Disabled { get; } = new() { Enabled = false };
    public bool Enabled { get; init; }
    public bool? LiteMode { get; init; }
    public SAnalyticsDimensionType? DimensionType { get; init; }
    /// <summary>
    /// Null unless set, unlike ColumnAnalytics, which defaults to an empty array.
    /// </summary>
    public CHierarchyAnalytics[]? Hierarchies { get; init; }
}

public record CHierarchyAnalytics
{
    public static CHierarchyAnalytics Disabled { get; } = new() { Enabled = false };
    public string Id { get; init; } = string.Empty;
    public string Name { get; init; } = string.Empty;
    public string Description { get; init; } = string.Empty;
    public bool Enabled { get; init; }
    public bool? ForceNatural { get; init; }
    public CHierarchyLevel[] Levels { get; init; } = [];
}

public record CHierarchyLevel
{
    public string ColumnId { get; init; } = string.Empty;
}

public record CColumnAnalytics
{
    public string ColumnId { get; init; } = string.Empty;
    /// <summary>
    /// Neither has an initializer, so a column given no attribute or measure settings leaves them
    /// null rather than Disabled.
    /// </summary>
    public CColumnAttributeAnalytics AttributeConfiguration { get; init; }
    public CColumnMeasureAnalytics MeasureConfiguration { get; init; }
}

public record CColumnAttributeAnalytics
{
    /// <summary>
    /// A method rather than a shared property because a disabled attribute still keeps its key
    /// columns: Disabled(["A"]) gives Enabled false with AdditionalKeyColumns ["A"].
    /// </summary>
    public static CColumnAttributeAnalytics Disabled(string[] additionalKeyColumns) => new() { Enabled = false, AdditionalKeyColumns = additionalKeyColumns };
    public bool Enabled { get; init; }
    public SAttributeType? AttributeType { get; init; }
    public SAttributeDisplayType? AttributeDisplayType { get; init; }
    public string? NameColumn { get; init; }
    public string? OrderByAttribute { get; init; }
    public SOrderBy? OrderBy { get; init; }
    public string? PropertyOf { get; init; }
    public string[] AdditionalKeyColumns { get; init; } = [];
}

public record CColumnMeasureAnalytics
{
    public static CColumnMeasureAnalytics Disabled { get; } = new() { Enabled = false };
    public bool Enabled { get; init; }
    public SAggregationType? AggregationType { get; init; }
    public string? FormatString { get; init; }
    public bool? IsHidden { get; init; }
    public string? Name { get; init; }
}

/// <summary>
/// A stored output column with its name, data type and semantic-layer settings.
/// </summary>
public record CColumnWithAnalytics
{
    public string ColumnId { get; init; } = string.Empty;
    public CDatabaseObjectName Name { get; init; } = new();
    public CDataType DataType { get; init; } = new();
    public CColumnSemanticLayerConfiguration? SemanticLayerConfiguration { get; init; }
}

public record CColumnSemanticLayerConfiguration
{
    public CColumnMeasureAnalytics MeasureConfiguration { get; init; }
    public CColumnAttributeAnalytics AttributeConfiguration { get; init; }
}
