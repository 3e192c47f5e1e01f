/*
 * Wraps a JSON node with the .NET type it stands for, so that a walk over a serialized model can
 * tell what each value means. Children builds the next level on every read by asking the shared
 * serializer options for the type's contract. Dictionaries give one child per non-null value,
 * typed by the element type. Objects give one child per contract property that is present and
 * non-null, after any discriminator has picked the derived type. Arrays give one child per
 * non-null item. Every child carries the same options, so a whole tree can be walked from one root
 * through ITreeNode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization.Metadata;
using GarmeFen.Core.Resources.Serialization;
using Pelvazo.Collections.Trees;

namespace GarmeFen.Core.Copilot.JsonPatching;

/// <summary>
/// A node of a serialized model's JSON together with the .NET type it deserializes to and the property that holds
/// it (null at the root and for array items), so that a walk over the JSON knows what each value means.
/// Polymorphic objects take the derived type their discriminator names.
/// </summary>
public sealed class TypedJsonNode : ITreeNode<TypedJsonNode>
{
    private readonly JsonSerializerOptions _options;

    public TypedJsonNode(JsonNode json, Type type, PropertyInfo? property, JsonSerializerOptions options)
    {
        Json = json;
        // Nullable value types are unwrapped, so a property declared int? gives Type int, and the
        // contract lookup in Children sees int.
        Type = Nullable.GetUnderlyingType(type) ?? type;
        Property = property;
        _options = options;
    }

    public JsonNode Json { get; }

    public Type Type { get; }

    public PropertyInfo? Property { get; }

    public IEnumerable<TypedJsonNode> Children
    {
        get
        {
            // Nothing is cached: each read looks up the contract again and returns a new array.
            var typeInfo = _options.GetTypeInfo(Type);
            switch (Json)
            {
                // This case must stay ahead of the general object case, because a dictionary also
                // arrives as a JsonObject. The keys are dropped and the children have no Property.
                case JsonObject obj when typeInfo.Kind == JsonTypeInfoKind.Dictionary && typeInfo.ElementType != null:
                    return obj.Where(p => p.Value != null).Select(p => Child(p.Value!, typeInfo.ElementType, null)).ToArray();
                case JsonObject obj:
                    var objectInfo = _options.GetTypeInfo(ConcreteType(typeInfo, obj));
                    // For example, a JsonObject whose declared type has a contract of kind None
                    // gives no children.
                    if (objectInfo.Kind != JsonTypeInfoKind.Object)
                        return [];
                    // The loop runs over the contract's properties, not over the JSON members, so
                    // members the contract does not know are skipped. p.Name is the serialized
                    // name, so any naming policy applies. AttributeProvider is not a PropertyInfo
                    // for field members, so Property is null for them.
                    return objectInfo.Properties
                        .Select(p => (Info: p, Value: obj.TryGetPropertyValue(p.Name, out var value) ? value : null))
                        .Where(p => p.Value != null)
                        .Select(p => Child(p.Value!, p.Info.PropertyType, p.Info.AttributeProvider as PropertyInfo))
                        .ToArray();
                // An array only has children when the contract is Enumerable with an element type.
                // Otherwise it falls through to the empty default.
                case JsonArray array when typeInfo.Kind == JsonTypeInfoKind.Enumerable && typeInfo.ElementType != null:
                    return array.Where(item => item != null).Select(item => Child(item!, typeInfo.ElementType, null)).ToArray();
                default:
                    return [];
            }
        }
    }

    private TypedJsonNode Child(JsonNode json, Type type, PropertyInfo? property) => new(json, type, property, _options);

    /// <summary>
    /// Falls back to the declared type in four cases: there are no polymorphism options, the
    /// discriminator is missing, the discriminator is not a value, or it is not a string. Integer
    /// discriminators therefore never select a derived type.
    /// </summary>
    private static Type ConcreteType(JsonTypeInfo typeInfo, JsonObject obj)
    {
        var polymorphism = typeInfo.PolymorphismOptions;
        if (polymorphism == null
            || !obj.TryGetPropertyValue(polymorphism.TypeDiscriminatorPropertyName, out var discriminatorNode)
            || discriminatorNode is not JsonValue discriminatorValue
            || !discriminatorValue.TryGetValue<string>(out var discriminator))
        {
            return typeInfo.Type;
        }

        // JsonDerivedType is a struct, so when nothing matches, FirstOrDefault returns its
        // default. The default's DerivedType is null, and the ?? then restores the declared type.
        return polymorphism.DerivedTypes.FirstOrDefault(d => d.TypeDiscriminator as string == discriminator).DerivedType
               ?? typeInfo.Type;
    }
}
