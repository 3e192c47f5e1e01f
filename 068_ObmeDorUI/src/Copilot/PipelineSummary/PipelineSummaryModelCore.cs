/*
 * Records that describe pipeline steps and history reporting settings, with values set only at
 * initialization. The history settings group a reporting format with compensating, snapshot-date
 * and revision-date column settings. The two step records extend CStepWithTransforms. One holds a
 * source schema, per-column loader overrides and stream columns; the other holds a source schema
 * and column mappings.
 */
using ObmeDor.CubeModel;
using GarmeFen.Core.Resources.Serialization.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Copilot.PipelineSummary;

public record CHistoryReportingSettings
{
    [SerializeDefaultValue]
    public SHistoryReportingFormat ReportingFormat { get; init; }
    public CHistoryReportingColumn CompensatingColumn { get; init; }
    /// <summary>
    /// Both column settings records have no initializer, so they stay null unless given.
    /// </summary>
    public CHistorySnapshotDateColumnSettings SnapshotDateColumn { get; init; }
    public CHistoryRevisionDateColumnSettings RevisionDateColumn { get; init; }
}

public record CHistorySnapshotDateColumnSettings
{
    public string ColumnId { get; init; } = "";
    public CDatabaseObjectName Name { get; init; } = new CDatabaseObjectName();
    public RelationshipId DateRelationship { get; init; }
}

public record CHistoryRevisionDateColumnSettings
{
    public string ColumnId { get; init; } = "";
    public CDatabaseObjectName Name { get; init; } = new CDatabaseObjectName();
}

public record CInitialPassThroughStep : CStepWithTransforms
{
    /// <summary>
    /// Arrays start empty rather than null when an initializer omits them.
    /// </summary>
    public CColumn[] SourceSchema { get; init; } = [];
    public CLoaderOverride[] Overrides { get; init; } = [];
    public CColumn[] StreamColumns { get; init; } = [];
}

public record CLoaderOverride
{
    // NOT CStep - a fragment.
    public string ColumnId { get; init; } = "";
    /// <summary>
    /// Unlike CColumnMapping.Name, no new instance is created here by default.
    /// </summary>
    public CDatabaseObjectName Name { get; init; }
    public CDataType DataType { get; init; }
}

public record CInitialMappingStep : CStepWithTransforms
{
    public CColumnMapping[] Mappings { get; init; } = [];
    public CColumn[] SourceSchema { get; init; } = [];
}

public record CColumnMapping
{
    public string ColumnId { get; init; } = "";
    public CDatabaseObjectName Name { get; init; } = new CDatabaseObjectName();
    public CDataType DataType { get; init; }
}
