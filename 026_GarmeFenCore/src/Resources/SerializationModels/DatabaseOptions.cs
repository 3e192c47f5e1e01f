/*
 * Holds a model's database settings; collation is polymorphic JSON, picked by a "Type"
 * discriminator.
 */
using System.Text.Json.Serialization;

namespace GarmeFen.Core.Resources.SerializationModels;

public record DatabaseOptions
{
    public bool OptimizedForWarehouseReporting { get; init; }
    /// <summary>
    /// Stays a dictionary collation when unset or absent from the JSON.
    /// </summary>
    public ModelCollationOptions Collation { get; init; } = new DictionaryCollation();
}

/// <summary>
/// JSON value "Binary" or "Dictionary" under "Type" selects the subtype.
/// </summary>
[JsonPolymorphic(TypeDiscriminatorPropertyName = "Type")]
[JsonDerivedType(typeof(BinaryCollation), "Binary")]
[JsonDerivedType(typeof(DictionaryCollation), "Dictionary")]
public abstract record ModelCollationOptions;
