using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using JetBrains.Annotations;

namespace GarmeFen.Core.Copilot;

/// <summary>
/// Base class for all JSON schema definitions used for OpenAI structured outputs.
/// </summary>
/// <remarks>
/// Each schema instance represents a JSON Schema fragment (object property, array, enum, etc.),
/// which can be serialized via <see cref="ToJson"/>.
/// <para>
/// Schemas may represent:
/// <list type="bullet">
/// <item><description>A scalar value (string, number, enum, etc.)</description></item>
/// <item><description>A structured object with named properties</description></item>
/// <item><description>A reference to a shared definition</description></item>
/// </list>
/// </para>
/// </remarks>
public abstract record class CopilotJsonSchema
{
    /// <summary>
    /// Builds the JSON representation for this schema node.
    /// </summary>
    /// <remarks>
    /// This method must be implemented by derived types and must not include the
    /// $defs section, as that is handled by the root schema generator.
    /// </remarks>
    /// <returns>The JSON object representing this schema (without description).</returns>
    protected abstract JsonObject BuildJsonSchema(JsonSchemaContext context);

    /// <summary>
    /// Converts this schema into its JSON representation.
    /// </summary>
    /// <remarks>
    /// If this call is the <b>root schema</b>, any registered definitions will be
    /// included under the <c>$defs</c> section.
    ///
    /// Ensures proper structure for OpenAI structured outputs validation.
    /// </remarks>
    /// <param name="isRoot">True if this is the root schema and definitions should be emitted.</param>
    /// <returns>A <see cref="JsonObject"/> containing the schema.</returns>
    public JsonObject ToJson(JsonSchemaContext context, bool isRoot = false)
    {
        var json = BuildJsonSchema(context);

        // Description and default are added here rather than in derived types, so every node gets
        // them the same way.
        if (Description != null)
            json["description"] = Description;

        // A separate flag lets a null default be written as "default": null, which a missing
        // DefaultValue alone could not express.
        if (HasDefaultValue)
            json["default"] = DefaultValue?.DeepClone();

        // This runs after BuildJsonSchema on purpose: nested nodes register their definitions
        // while the tree is built, so checking earlier would miss them.
        if (isRoot && context.Definitions.Any())
        {
            var defsNode = new JsonObject();
            foreach (var definition in context.Definitions)
                defsNode[definition.Key] = definition.Value;

            json["$defs"] = defsNode;
        }

        return json;
    }

    /// <summary>
    /// Gets or initializes the description for the node. Provides a human-readable explanation of the schema's purpose or structure.
    /// </summary>
    [UsedImplicitly]
    public string? Description { get; set; }

    /// <summary>
    /// Gets a value indicating whether a default value is defined for the schema.
    /// </summary>
    /// <remarks>
    /// If false, <see cref="DefaultValue"/> is ignored during serialization.
    /// </remarks>
    [UsedImplicitly]
    public bool HasDefaultValue { get; set; }

    /// <summary>
    /// Gets the default value to apply when the node is missing from input, if defined.
    /// </summary>
    [UsedImplicitly]
    public JsonNode? DefaultValue { get; set; }

    /// <summary>
    /// Gets a value indicating whether the schema allows the value to also be null.
    /// </summary>
    [UsedImplicitly]
    public bool IsNullable { get; set; }
}

/// <summary>
/// Represents a schema that explicitly defines one or more JSON types.
/// </summary>
/// <remarks>
/// This is the foundation for scalar, array, and object schemas, where
/// the "type" field must be explicitly defined.
/// </remarks>
public abstract record class TypedSchema(params string[] Types) : CopilotJsonSchema()
{
    /// <summary>
    /// Single non-nullable type is written as a string ("string"); nullable or multiple types
    /// become an array, e.g. ["string","null"] or ["number","integer"].
    /// </summary>
    protected override JsonObject BuildJsonSchema(JsonSchemaContext context) => new JsonObject
    {
        ["type"] = IsNullable ? new JsonArray(Types.Append("null").Select(type => (JsonNode)type).ToArray())
        : Types is [var type] ? type : new JsonArray(Types.Select(type => (JsonNode)type).ToArray()),
    };

    /// <summary>
    /// Gets or initializes the type strings for the schema.
    /// </summary>
    [UsedImplicitly]
    public string[] Types { get; init; } = Types;
}

/// <summary>
/// Represents a scalar schema property (string, number, integer, boolean), optionally including a format.
/// </summary>
public record ScalarSchema(
    [UsedImplicitly] string Type,
    [UsedImplicitly] string? Format = null
) : TypedSchema(Type)
{
    protected override JsonObject BuildJsonSchema(JsonSchemaContext context)
    {
        var json = base.BuildJsonSchema(context);

        if (Format != null)
            json["format"] = Format;

        return json;
    }
}

/// <summary>
/// Represents an enum schema with a fixed list of possible values.
/// </summary>
public record EnumSchema(
    [UsedImplicitly] IEnumerable<string> Values
) : TypedSchema("string")
{
    protected override JsonObject BuildJsonSchema(JsonSchemaContext context)
    {
        var json = base.BuildJsonSchema(context);

        json["enum"] = new JsonArray(Values.Select(value => (JsonNode)value).ToArray());

        return json;
    }
}

/// <summary>
/// Represents an arbitrarily-typed object with no fixed structure.
/// Equivalent to <c>Dictionary&lt;string, object&gt;</c> in C#.
/// This is NOT supported by OpenAI but can be used for arbitrary property maps (i.e. <c>Dictionary[string,Object]</c>).
/// </summary>
public record UntypedObjectSchema : TypedSchema
{
    public UntypedObjectSchema() : base("object") { }

    protected override JsonObject BuildJsonSchema(JsonSchemaContext context)
    {
        var json = base.BuildJsonSchema(context);
        // Allows any property names and values.
        json["additionalProperties"] = true; // Arbitrary object
        return json;
    }
}

/// <summary>
/// Represents an "anyOf" union of multiple schemas.
/// Useful for nullable or multi-type fields.
/// </summary>
public record class AnyOfSchema(
    [UsedImplicitly] IReadOnlyList<CopilotJsonSchema> Options,
    [UsedImplicitly] SchemaKey? ReferenceKey = null
) : CopilotJsonSchema
{
    protected override JsonObject BuildJsonSchema(JsonSchemaContext context)
    {
        // A union has no "type" field to extend, so nullability is added as an extra null-typed
        // option.
        var options = IsNullable
            ? Options.Concat([new ScalarSchema("null", null)])
            : Options;

        // Options are built with isRoot false, so only the top-level schema ever carries $defs.
        var json = new JsonObject
        {
            ["anyOf"] = new JsonArray(options
                .Select(option => (JsonNode)option.ToJson(context, false))
                .ToArray())
        };

        // If reused, replace with $ref
        if (ReferenceKey.HasValue && context.IsReferenced(ReferenceKey.Value))
        {
            // Stores the full union under its key, so a later root ToJson can emit it under $defs.
            context.SetDefinition(ReferenceKey.Value, json);
            // The caller's ToJson adds this node's description and default onto the returned
            // reference node, not onto the stored definition.
            return new ReferenceSchema(ReferenceKey.Value).ToJson(context);
        }

        return json;
    }
}
