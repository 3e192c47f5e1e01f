/*
 * Base record for serialized resources: an id, a name and a description, each with translations
 * defaulting to the shared empty set.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

#nullable enable
namespace GarmeFen.Core.Resources.SerializationModels;

public abstract record Resource
{
    public Guid ResourceId { get; init; }

    public string Name { get; init; } = string.Empty;
    public Translations NameTranslations { get; init; } = Translations.Empty;

    /// <summary>
    /// Nullable, yet defaults to an empty string rather than null.
    /// </summary>
    public string? Description { get; init; } = string.Empty;
    public Translations DescriptionTranslations { get; init; } = Translations.Empty;
}
