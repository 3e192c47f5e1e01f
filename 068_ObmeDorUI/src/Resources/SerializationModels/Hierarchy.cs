using System.Collections.Generic;
using ObmeDor.Core.Relational;
using GarmeFen.Core.Resources.SerializationModels;
using ObmeDor.Core.Analytics;

namespace ObmeDor.UI.Resources.SerializationModels;

/// <summary>
/// Record equality compares Levels by reference, so hierarchies whose level lists are separate but
/// equal instances are not equal.
/// </summary>
public record Hierarchy
{
    /// <summary>
    /// Required, so every object initializer must supply an Id; there is no fallback value.
    /// </summary>
    public required HierarchyId Id { get; init; }
    public string Name { get; init; } = string.Empty;
    public Translations NameTranslations { get; init; } = Translations.Empty;
    public string Description { get; init; } = string.Empty;
    public Translations DescriptionTranslations { get; init; } = Translations.Empty;
    public bool Enabled { get; init; } = true;
    public bool ForceNatural { get; init; } = false;

    /// <summary>
    /// References to the levels (columns or expressions) that make up this hierarchy.
    /// The columns included in the hierarchy will be from a dimension model table,
    /// but they may also be from the column model or even be expressions.
    /// </summary>
    public IReadOnlyList<ColumnId> Levels { get; init; } = [];
}
