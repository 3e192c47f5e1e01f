/*
 * Immutable per-culture strings tagged with a differentiator GUID. JSON properties without a
 * matching member are collected into Cultures, and Add returns a copy with one more entry.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

#nullable enable
namespace GarmeFen.Core.Resources.SerializationModels;

public record Translations
{
    public static readonly Translations Empty = new Translations { Differentiator = Guid.Empty };

    public Guid Differentiator { get; init; } = Guid.Empty;

    [JsonExtensionData]
    public Dictionary<string, object> Cultures { get; init; } = [];

    public Translations Add(string culture, string value)
    {
        // Copies the dictionary so the current instance is left unchanged; the initializer calls
        // Dictionary.Add, which throws if the culture already exists.
        var newTranslations = new Dictionary<string, object>(Cultures)
        {
            { culture, value }
        };

        // A set without a differentiator, such as Empty, gets a fresh GUID; one that has a
        // differentiator keeps it.
        if (Differentiator == Guid.Empty)
        {
            return new Translations
            {
                Differentiator = Guid.NewGuid(),
                Cultures = newTranslations
            };
        }

        return this with
        {
            Cultures = newTranslations
        };
    }
}
