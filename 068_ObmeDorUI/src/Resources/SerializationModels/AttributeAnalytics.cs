namespace ObmeDor.UI.Resources.SerializationModels;

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using GarmeFen.Core.Resources.SerializationModels;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Relational;

/// <summary>
/// Represents the analytics associated with an attribute.
/// </summary>
/// <param name="Caption">The text that represents the attribute in the UI.</param>
/// <param name="CaptionTranslations">The <see cref="Translations"/> for the caption.</param>
/// <param name="Description">The description for the attribute.</param>
/// <param name="DescriptionTranslations">The <see cref="Translations"/> for the description.</param>
/// <param name="DisplayType">Indicates the way the attribute should be displayed in the instance UI.</param>
/// <param name="PropertyOf">The <see cref="ColumnId" /> of the attribute that this attribute is a property of.</param>
/// <param name="NameColumn">The ID of the column that contains the name.</param>
/// <param name="OrderBy">The way to sort the attribute's data.</param>
/// <param name="OrderByAttribute">The <see cref="ColumnId" /> of the column that will be sorted by.</param>
/// <param name="ReportingType"><see cref="ReportingType" /> to use when generating SSAS models.</param>
/// <param name="LinkTemplate">The template to use to link from elsewhere in the model.</param>
/// <param name="CustomLinkTemplate">The custom template to use to link from elsewhere in the model.</param>
/// <param name="LinkFormatAttributes">A list of name to column ID mappings -- the name is used in the link template.</param>
/// <param name="AdditionalKeys">A list of <see cref="ColumnId" />.</param>
public record AttributeAnalytics
{            
    /// <summary>
    /// Initializes a new instance of the <see cref="AttributeAnalytics" /> record.
    /// </summary>
    public AttributeAnalytics()
    {
        // CustomLinkTemplate is required and must come from the object initializer. LinkTemplate,
        // NameColumn, OrderByAttribute and PropertyOf are not assigned here. The string stays
        // null, the optional column IDs have no value, and the enum members take their defaults.
        Caption = string.Empty;
        CaptionTranslations = Translations.Empty;
        Description = string.Empty;
        DescriptionTranslations = Translations.Empty;
        // Each instance gets its own empty dictionary, exposed only through IReadOnlyDictionary.
        // The collection expression below likewise gives an empty list typed as read-only.
        LinkFormatAttributes = new Dictionary<string, ColumnId>();
        AdditionalKeys = [];
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AttributeAnalytics" /> record.
    /// </summary>
    /// <param name="original">The original to copy.</param>
    [SetsRequiredMembers]
    protected AttributeAnalytics(AttributeAnalytics original)
    {
        // with-expressions run through this constructor, so every new property must be added to
        // this list or copies lose it. It assigns CustomLinkTemplate, the one required member, and
        // that is why SetsRequiredMembers can mark the requirement as met.
        Caption = original.Caption;
        CaptionTranslations = original.CaptionTranslations;
        Description = original.Description;
        DescriptionTranslations = original.DescriptionTranslations;
        DisplayType = original.DisplayType;
        NameColumn = original.NameColumn;
        OrderBy = original.OrderBy;
        OrderByAttribute = original.OrderByAttribute;
        PropertyOf = original.PropertyOf;
        ReportingType = original.ReportingType;
        LinkTemplate = original.LinkTemplate;
        CustomLinkTemplate = original.CustomLinkTemplate;
        // Both collections are copied by reference, so a with-copy shares the same dictionary and
        // list as its original. To give a copy different link attributes or additional keys,
        // assign a new collection in the with-expression.
        LinkFormatAttributes = original.LinkFormatAttributes;
        AdditionalKeys = original.AdditionalKeys;
    }

    /// <summary>
    /// Gets the text that represents the attribute in the UI.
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
    /// Gets the description for the attribute.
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
    /// Gets a value that indicates the way the attribute should be displayed in the instance UI.
    /// </summary>
    public AttributeDisplayType DisplayType { get; init; }
    
    /// <summary>
    /// Gets the ID of the column that contains the name.
    /// </summary>
    public ColumnId? NameColumn { get; init; }

    /// <summary>
    /// Gets the way to sort the attribute's data.
    /// </summary>
    public OrderBy OrderBy { get; init; }

    /// <summary>
    /// Gets the ID of the column that will be sorted by.
    /// </summary>
    public ColumnId? OrderByAttribute { get; init; }

    /// <summary>
    /// Gets the identifier of the attribute that this attribute is a property of.
    /// </summary>
    public ColumnId? PropertyOf { get; init; }

    /// <summary>
    /// Gets the <see cref="ReportingType" /> to use when generating SSAS models.
    /// </summary>
    public ReportingType ReportingType { get; init; }

    /// <summary>
    /// Gets the template to use to link from elsewhere in the model.
    /// </summary>
    public string LinkTemplate { get; init; }

    /// <summary>
    /// Gets the custom template to use to link from elsewhere in the model.
    /// </summary>
    public required string CustomLinkTemplate { get; init; }
        
    /// <summary>
    /// Gets a list of name to column ID mappings -- the name is used in the link template.
    /// </summary>
    public IReadOnlyDictionary<string, ColumnId> LinkFormatAttributes { get; init; }

    /// <summary>
    /// Gets a list of <see cref="ColumnId" />.
    /// </summary>
    public IReadOnlyList<ColumnId> AdditionalKeys { get; init; }
}
