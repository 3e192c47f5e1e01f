using System.Collections.Generic;

using GarmeFen.Core.Resources.Serialization.Attributes;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Resources.SerializationModels;

/// <summary>
/// Options for this Pipeline when converted to a semantic dimension or group of analytic objects.
/// </summary>
/// <remarks>
/// The existence or non-existence of these properties can be accessed with static extension methods in <see cref="ObmeDor.UICore.SemanticDesign"/>
/// </remarks>
public record SemanticLayerDesign
{
    /// <summary>
    /// True to publish this as an SSAS Dimension
    /// </summary>
    public bool IsDimension { get; init; }

    /// <summary>
    /// Configurable options for dimension projections
    /// </summary>
    [PersistedWhen(nameof(IsDimension))]
    public DimensionOptions Dimension { get; init; } = new();

    /// <summary>
    /// True to publish this as an SSAS measure group
    /// </summary>
    public bool IsMeasureGroup { get; init; }

    /// <summary>
    /// Configurable options for measure group projections
    /// </summary>
    /// <remarks>
    /// <para>Other UI hooks may need to be implemented to define relationships between objects e.g. pipelines that are dependent on a specific dimension</para>
    /// <para>Consumer code should default to using '<see cref="Dimension.IsUnknownMember"/> == true' when no <see cref="Dimension.RelationColumn"/> is defined</para>
    /// </remarks>
    [PersistedWhen(nameof(IsMeasureGroup))]
    public MeasureGroupOptions MeasureGroup { get; init; } = new();

    /// <summary>
    /// Extended dax measures to be published on any dax measure group from this pipeline.
    /// </summary>
    /// <remarks>
    /// Measures can be defined here but not be used directly writing SSAS projections
    /// </remarks>
    public SortedDictionary<DaxMeasureId, TabularDaxMeasureOptions> TabularDaxMeasures { get; init; } = new ();

    /// <summary>
    /// Overrides for attribute columns in an SSAS projection
    /// </summary>
    public SortedDictionary<ColumnId, AttributeAnalytics> Attributes { get; init; } = new();

    /// <summary>
    /// Overrides for measure columns in an SSAS projection
    /// </summary>
    public SortedDictionary<ColumnId, MeasureAnalytics> Measures { get; init; } = new();
}
