using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using GarmeFen.Core.Resources.Serialization.Attributes;
using GarmeFen.Core.Resources.SerializationModels;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;


namespace ObmeDor.UI.Resources.SerializationModels;

/// <summary>
/// Serializer-specific metadata for an analytic dimension.
/// </summary>
public record DimensionOptions
{
    /// <summary>
    /// True when this dimension lives outside any hierarchy.
    /// </summary>
    public bool IsStandalone { get; init; } = false;

    /// <summary>
    /// Dimension discriminator.
    /// </summary>
    public AnalyticsDimensionType DimensionType { get; init; } = default;
}

/// <summary>
/// Serializer-specific metadata for an analytic measure group.
/// </summary>
public record MeasureGroupOptions
{
    /// <summary>
    /// True when the measure group carries the implicit Count measure.
    /// Drives the conditional serialisation of <see cref="CountMeasure"/>
    /// via <c>[PersistedWhen]</c>.
    /// </summary>
    public bool HasCountMeasure { get; init; }

    /// <summary>
    /// Display name and translations for the count measure. Marked
    /// <c>[PersistedWhen("HasCountMeasure")]</c> so the property is only written
    /// when <see cref="HasCountMeasure"/> is true.
    /// </summary>
    [PersistedWhen(nameof(HasCountMeasure))]
    public CountMeasureOptions CountMeasure { get; init; } = new();
}

/// <summary>
/// Serializer-specific record for the count measure metadata.
/// </summary>
public record CountMeasureOptions
{
    /// <summary>
    /// Display name of the count measure.
    /// </summary>
    public string Name { get; init; } = string.Empty;

    /// <summary>
    /// Translated display names.
    /// </summary>
    public Translations NameTranslations { get; init; } = Translations.Empty;
}

/// <summary>
/// Serializer-specific record for DAX measures in a tabular model.
/// </summary>
public record TabularDaxMeasureOptions
{
    /// <summary>
    /// True when the measure is disabled.
    /// </summary>
    public bool Disabled { get; init; } = false;

    /// <summary>
    /// Display name.
    /// </summary>
    public DisplayName Name { get; init; } = new(string.Empty);

    /// <summary>
    /// DAX expression of the measure.
    /// </summary>
    public string Expression { get; init; } = string.Empty;

    /// <summary>
    /// Display format string (e.g. <c>"#,##0.00"</c>), or empty when no
    /// custom formatting is configured.
    /// </summary>
    public string FormatString { get; init; } = string.Empty;
}
