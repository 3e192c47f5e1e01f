using System;
using System.Text.Json.Serialization;

namespace ObmeDor.UI.Copilot.PipelineSummary;

/// <summary>
/// A pipeline as handed to and taken back from the assistant: the details with all their parts.
/// </summary>
public record CPipeline : CPipelineDetails;

/// <summary>
/// Where a pipeline loads from. The "sourceType" tag names the kind of source.
/// </summary>
[JsonPolymorphic(TypeDiscriminatorPropertyName = "sourceType", IgnoreUnrecognizedTypeDiscriminators = true)]
[JsonDerivedType(typeof(CDataSourceTableSource), "data source table")]
[JsonDerivedType(typeof(CDataSourceQuerySource), "data source query")]
[JsonDerivedType(typeof(CDateSettingsSource), "date settings")]
[JsonDerivedType(typeof(CDataEntrySource), "data entry")]
[JsonDerivedType(typeof(CPipelineLoaderSource), "pipeline")]
[JsonDerivedType(typeof(CWarehouseQuerySource), "warehouse query")]
public abstract record CPipelineSource;

public record CDataSourceTableSource : CPipelineSource
{
    public Guid DataSourceId { get; init; }
    public string SourceTable { get; init; } = string.Empty;
    public string SourceFilter { get; init; }
    public CSourceIncrementalSettings SourceLoadSettings { get; init; }
}

public record CDataSourceQuerySource : CPipelineSource
{
    public Guid DataSourceId { get; init; }
    public string SourceQuery { get; init; } = string.Empty;
    public string SourceFilter { get; init; }
    public CSourceIncrementalSettings SourceLoadSettings { get; init; }
}

public record CPipelineLoaderSource : CPipelineSource
{
    public Guid SourcePipelineId { get; init; }
}

public record CWarehouseQuerySource : CPipelineSource
{
    public string WarehouseQuery { get; init; } = string.Empty;
}
