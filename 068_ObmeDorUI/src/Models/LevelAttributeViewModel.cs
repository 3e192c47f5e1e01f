/*
 * Carries a hierarchy level's id and attribute id as plain values. It can be built empty for JSON
 * deserialization or from a level, and it turns the attribute id back into a ColumnId.
 */
using System;
using Newtonsoft.Json;
using Pelvazo.Attributes;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Models;

[UsedInTypeScript]
public class LevelAttributeViewModel
{
    [JsonConstructor]
    public LevelAttributeViewModel()
    {
    }

    public LevelAttributeViewModel(HierarchyLevel hierarchyLevel) =>
        (AttributeId, Id) = (hierarchyLevel.AttributeId.Value, hierarchyLevel.Id);

    public Guid Id { get; set; }

    public string AttributeId { get; set; }

    public ColumnId ToAttributeId() => new(AttributeId);
}
