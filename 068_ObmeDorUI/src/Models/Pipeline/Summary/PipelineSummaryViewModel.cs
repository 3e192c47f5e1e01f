/*
 * Exposes a pipeline resource's properties to the client, reading most values from the
 * pipeline-specific extended properties on each access.
 */
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Serialization.Converters;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Models.Pipeline.Summary;

[UsedInTypeScript]
public class PipelineSummaryViewModel
{
    private readonly ResourceProperties _pipelineProperties;

    public PipelineSummaryViewModel(ResourceProperties pipelineProperties, ILoaderSummaryViewModel? loaderSummary)
    {
        _pipelineProperties = pipelineProperties;
        Loader = loaderSummary;
    }

    public PipelineSummaryViewModel(ResourceProperties pipelineProperties) : this(pipelineProperties, null)
    {
    }

    public Guid ResourceId => _pipelineProperties.Id;

    /// <summary>
    /// Id is the pipeline's own id from the extended properties, unlike ResourceId.
    /// </summary>
    public Guid Id => ExtendedProperties.PipelineId;

    public string Name => _pipelineProperties.Name.DefaultCultureValue;

    /// <summary>
    /// The cast throws if the extended properties are not PipelineResourceProperties, and every
    /// member that reads it repeats the cast.
    /// </summary>
    private PipelineResourceProperties ExtendedProperties => (PipelineResourceProperties)_pipelineProperties.ExtendedProperties;

    public Guid ParentResourceId => _pipelineProperties.Parent.Id;

    public IEnumerable<string> Tags => _pipelineProperties.TagList;

    public bool DimensionAnalyticsEnabled => ExtendedProperties.DimensionAnalyticsEnabled;

    public bool DimensionAnalyticsLiteMode => ExtendedProperties.DimensionAnalyticsLiteMode;

    public bool ChangeTracking => ExtendedProperties.ChangeTracking;

    public Maybe<UnifiedLayerInfo> UnifiedLayerInfo => ExtendedProperties.UnifiedLayerInfo;

    public IEnumerable<DependencyInfo> PipelineDependencies => ExtendedProperties.PipelineDependencies;

    public string Description => _pipelineProperties.Description.DefaultCultureValue;

    public string? DatabaseName => ExtendedProperties.WarehouseTableName;

    public bool MeasureGroupAnalyticsEnabled => ExtendedProperties.MeasureGroupAnalyticsEnabled;

    public bool HasHistoryStep => ExtendedProperties.HasHistoryStep;

    /// <summary>
    /// Null when the single-argument constructor is used.
    /// </summary>
    public ILoaderSummaryViewModel? Loader { get; set; }

    public IEnumerable<RelationshipInfo> Relationships => ExtendedProperties.Relationships;

    public Maybe<PicklistInfo> PicklistInfo => ExtendedProperties.PicklistInfo;
}
