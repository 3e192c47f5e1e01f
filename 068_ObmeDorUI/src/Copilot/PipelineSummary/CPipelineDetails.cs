/*
 * Immutable description of a pipeline for the summary, covering identity, source, steps,
 * relationships, analytics and warehouse settings. Unset members default to empty values or new
 * objects.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using GarmeFen.Core.Resources.Serialization.Attributes;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.Copilot.PipelineSummary;

public record CPipelineDetails
{
    public Guid ResourceId { get; init; }
    [ObjectId] public DomainObjectId PipelineId { get; init; } = DomainObjectId.Empty;
    public string Name { get; init; } = string.Empty;
    public string Description { get; init; } = string.Empty;
    /// <summary>
    /// Declared as CPipelineSource but defaults to a CDataSourceTableSource, so an unset source is
    /// a table source.
    /// </summary>
    public CPipelineSource Source { get; init; } = new CDataSourceTableSource();
    public CStepDefinition[] Steps { get; init; } = [];
    public CRelationships Relationships { get; init; } = new CRelationships();
    public CPipelineAnalytics Analytics { get; init; } = new CPipelineAnalytics();
    public CWarehouseSettings WarehouseSettings { get; init; } = new CWarehouseSettings();
}
