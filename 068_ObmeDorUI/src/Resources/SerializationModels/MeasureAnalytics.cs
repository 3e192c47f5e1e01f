namespace ObmeDor.UI.Resources.SerializationModels;

using System.Diagnostics.CodeAnalysis;

using GarmeFen.Core.Resources.SerializationModels;
using ObmeDor.Core.Analytics;

/// <summary>
/// Represents the analytics associated with a measure.
/// </summary>
/// <param name="Caption">The text that represents the measure in the UI.</param>
/// <param name="CaptionTranslations">The <see cref="Translations"/> for the caption.</param>
/// <param name="Description">The description for the measure.</param>
/// <param name="DescriptionTranslations">The <see cref="Translations"/> for the description.</param>
/// <param name="Aggregation">The primary aggregation to apply to the measure in context.</param>
/// <param name="FormatString">The format to use when displaying the measure.</param>
/// <param name="IsHidden">Whether or not the measure should be visible to consumers.</param>
/// <param name="TabularName">The published name of the measure.</param>
public record MeasureAnalytics
{
    /// <summary>
    /// Initializes a new instance of the <see cref="MeasureAnalytics" /> record.
    /// </summary>
    public MeasureAnalytics()
    {
        // Strings and translations start empty rather than null. Aggregation and IsHidden keep
        // their type defaults, so a new measure starts out visible.
        Caption = string.Empty;
        CaptionTranslations = Translations.Empty;
        Description = string.Empty;
        DescriptionTranslations = Translations.Empty;
        FormatString = string.Empty;
        TabularName = string.Empty;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MeasureAnalytics" /> record.
    /// </summary>
    /// <param name="original">The original to copy.</param>
    protected MeasureAnalytics(MeasureAnalytics original)
    {
        // with-expressions run through this constructor. A property added to the record but not
        // assigned here reverts to its default in every copy. The record has no required members,
        // so this constructor needs no SetsRequiredMembers.
        Caption = original.Caption;
        CaptionTranslations = original.CaptionTranslations;
        Description = original.Description;
        DescriptionTranslations = original.DescriptionTranslations;
        // Aggregation and IsHidden are value-typed, so each copy gets its own value.
        Aggregation = original.Aggregation;
        FormatString = original.FormatString;
        IsHidden = original.IsHidden;
        TabularName = original.TabularName;
    }
            
    /// <summary>
    /// Gets the text that represents the measure in the UI.
    /// </summary>
    public string Caption { get; init; }

    /// <summary>
    /// Gets the <see cref="Translations"/> for the caption.
    /// </summary>
    /// <remarks>
    /// This allows more than one translation to be applied using String.Format
    /// giving the UI greater control over what direction it wants to provide.
    /// </remarks>
    public Translations CaptionTranslations { get; init; }

    /// <summary>
    /// Gets the description for the measure.
    /// </summary>
    public string Description { get; init; }

    /// <summary>
    /// Gets the <see cref="Translations"/> for the description.
    /// </summary>
    /// <remarks>
    /// This allows more than one translation to be applied using String.Format
    /// giving the UI greater control over what direction it wants to provide.
    /// </remarks>
    public Translations DescriptionTranslations { get; init; }

    /// <summary>
    /// Gets the primary aggregation to apply to the measure in context.
    /// </summary>
    public MeasureAggregationType Aggregation { get; init; }

    /// <summary>
    /// Gets the format to use when displaying the measure.
    /// </summary>    
    public string FormatString { get; init; }

    /// <summary>
    /// Gets a value indicating whether or not the measure should be visible to consumers.
    /// </summary>
    public bool IsHidden { get; init; }

    /// <summary>
    /// Gets the published name of the measure.
    /// </summary>
    /// <remarks>
    /// In an MS Tabular model this would be the reflected in the table name.
    /// </remarks>
    public string TabularName { get; init; }
}
