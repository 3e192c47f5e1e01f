/*
 * Immutable description of a model for the pipeline summary, covering identity, settings, user
 * parameters, semantic layer type and database settings. Unset members fall back to empty strings,
 * an empty array or new settings objects rather than null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Resources.Serialization.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.Warehouse;

namespace ObmeDor.UI.Copilot.PipelineSummary;

public record CModelDetails
{
    public Guid ResourceId { get; init; }
    /// <summary>
    /// Holds DomainObjectId.Empty until a model id is assigned.
    /// </summary>
    [ObjectId] public DomainObjectId ModelId { get; init; } = DomainObjectId.Empty;
    public string Name { get; init; } = string.Empty;
    public string Description { get; init; } = string.Empty;
    public CModelReportingSettings ReportingSettings { get; init; } = new CModelReportingSettings();
    public CModelProcessingSettings ProcessSettings { get; init; } = new CModelProcessingSettings();
    public CModelProfilingSettings ProfileSettings { get; init; } = new CModelProfilingSettings();
    /// <summary>
    /// An empty array when no user parameters are supplied.
    /// </summary>
    public CUserParameter[] Parameters { get; init; } = [];
    [SerializeDefaultValue]
    public SemanticLayerType SemanticLayerType { get; init; } = SemanticLayerType.Multidimensional;
    public CModelDatabaseSettings DatabaseSettings { get; init; } = new CModelDatabaseSettings();
}
