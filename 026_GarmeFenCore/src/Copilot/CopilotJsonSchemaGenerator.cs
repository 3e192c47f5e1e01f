/*
 * Builds JSON Schema elements for a method's parameters or return value from the System.Text.Json
 * type metadata in the supplied serializer options. Each static entry point creates a fresh
 * generator. BuildSchema then recurses through custom schema converters, enums, polymorphic
 * hierarchies, collections, objects and scalars. The first time a reference-type object or
 * polymorphic base is visited, its key is stored in a known set; later visits yield a reference
 * schema and record the key in a referenced set. ToJsonElement passes that referenced set to the
 * rendering context. Dictionaries, object and JsonElement are rejected with NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Threading.Tasks;

using GarmeFen.Core.Resources.Serialization;
using Pelvazo.Collections;
using Pelvazo.Reflection;

namespace GarmeFen.Core.Copilot;

public class CopilotJsonSchemaGenerator
{
    private readonly JsonSerializerOptions _serializerOptions;
    /// <summary>
    /// Keys (type plus nullable usage) whose full definition has already been built; a repeat visit
    /// returns a ReferenceSchema instead of recursing again, which stops self-referencing types
    /// from expanding without end.
    /// </summary>
    private readonly HashSet<SchemaKey> _knownSchemas;
    /// <summary>
    /// Keys that some ReferenceSchema points at, collected while building and handed to every
    /// JsonSchemaContext used for rendering.
    /// </summary>
    private readonly HashSet<SchemaKey> _referencedSchemas;

    public CopilotJsonSchemaGenerator(JsonSerializerOptions serializerOptions)
    {
        _serializerOptions = serializerOptions;
        _knownSchemas = [];
        _referencedSchemas = [];
    }

    /// <summary>
    /// A new generator per call means the known and referenced sets start empty for each schema and
    /// are never shared between calls.
    /// </summary>
    public static JsonElement CreateInputSchema(IEnumerable<ParameterInfo> parameters, JsonSerializerOptions jsonSerializerOptions)
    {
        return new CopilotJsonSchemaGenerator(jsonSerializerOptions).CreateInputSchema(parameters);
    }

    public static JsonElement? CreateReturnSchema(MethodInfo method, JsonSerializerOptions jsonSerializerOptions)
    {
        return new CopilotJsonSchemaGenerator(jsonSerializerOptions).CreateReturnSchema(method);
    }

    private JsonElement CreateInputSchema(IEnumerable<ParameterInfo> parameters)
    {
        // Each parameter becomes one property keyed by its CLR name, with the type schema, the
        // parameter's own description and any default value layered on top.
        var properties = parameters.ToDictionary(p => p.Name!, p =>
        {
            var schema = BuildSchema(p.ParameterType, IsNullableParameter(p)).HoistReference();
            schema.Description = GetParameterDescription(p);
            schema.HasDefaultValue = p.HasDefaultValue;
            // The default is serialized with the same options, so it appears as it would in JSON;
            // a null default leaves DefaultValue null while HasDefaultValue stays true.
            schema.DefaultValue = p != null && p.HasDefaultValue && p.DefaultValue != null ? JsonSerializer.SerializeToNode(p.DefaultValue, _serializerOptions) : null;
            return schema;
        });
        var rootSchema = new ObjectSchema(properties, null);
        return ToJsonElement(rootSchema);
    }

    private string? GetParameterDescription(ParameterInfo parameter)
    {
        var description = parameter.GetCustomAttribute<DescriptionAttribute>()?.Description;
        var schemaReference = parameter.GetCustomAttribute<SchemaReferenceAttribute>();
        if (schemaReference == null)
        {
            return description;
        }

        // The referenced type is rendered inline as JSON text, giving for example "Some
        // text\n\nTarget schema: {...}"; it shares the referenced set, so references it creates
        // are also rendered by ToJsonElement.
        var refSchema = BuildSchema(schemaReference.TargetType, false).ToJson(new JsonSchemaContext(_referencedSchemas), true);
        var refDescription = $"Target schema: {refSchema}";
        if (description != null)
        {
            return $"{description}\n\n{refDescription}";
        }

        return refDescription;
    }

    private JsonElement? CreateReturnSchema(MethodInfo method)
    {
        // void, Task and ValueTask yield no schema; Task<T> and ValueTask<T> are unwrapped to T.
        var returnType = UnwrapReturnType(method.ReturnType);
        if (returnType == null)
        {
            return null;
        }

        var schema = BuildSchema(returnType, IsNullableParameter(method.ReturnParameter));

        return ToJsonElement(schema);
    }

    private CopilotJsonSchema BuildSchema(Type type, bool isNullableUsage)
    {
        // For int? the schema is built for int, and IsNullable is forced true below.
        Type? underlyingNullableType = Nullable.GetUnderlyingType(type);
        Type nonNullableType = underlyingNullableType ?? type;

        var typeInfo = _serializerOptions.GetTypeInfo(nonNullableType);
        // Arm order matters: a schema-aware converter overrides every other rule, polymorphism is
        // checked before plain objects, and object/JsonElement are rejected before the general
        // object arm; JsonNode types are caught only after all metadata-based arms.
        var schemaType = typeInfo switch
        {
            { Converter: IJsonSchemaConverter converter } => converter.GetJsonSchema(new CopilotJsonSchemaFactory(BuildSchema)),
            { Type.IsEnum: true } => EnumSchema(nonNullableType),
            { PolymorphismOptions.DerivedTypes.Count: > 0 } => PolymorphicSchema(typeInfo.Type, typeInfo.PolymorphismOptions, isNullableUsage),
            { Kind: JsonTypeInfoKind.Enumerable, ElementType: { } elementType } => new ArraySchema(BuildSchema(elementType, false)),
            { Kind: JsonTypeInfoKind.Dictionary } => throw UnconstrainedObjectNotSupported(nonNullableType),
            { Kind: JsonTypeInfoKind.Object } when (nonNullableType == typeof(object) || nonNullableType == typeof(JsonElement)) => throw UnconstrainedObjectNotSupported(nonNullableType),
            { Kind: JsonTypeInfoKind.Object } => ObjectSchema(typeInfo, isNullableUsage),
            _ when IsJsonNode(nonNullableType) => new UntypedObjectSchema(),
            _ => ScalarSchema(nonNullableType),
        };

        var copilotJsonSchema = schemaType.HoistReference();
        // Parameter and property callers overwrite this with their own description afterwards,
        // even when theirs is null.
        copilotJsonSchema.Description = typeInfo.Type.GetCustomAttribute<DescriptionAttribute>()?.Description;
        // Nullable if either the usage site is annotated nullable or the type is Nullable<T>.
        copilotJsonSchema.IsNullable = isNullableUsage || underlyingNullableType != null;

        return copilotJsonSchema;
    }

    private static NotSupportedException UnconstrainedObjectNotSupported(Type type)
        => new($"Type '{type.FullName}' is not supported in Copilot tool schemas because OpenAI Structured Outputs does not support unconstrained JSON values.");

    private EnumSchema EnumSchema(Type enumType)
    {
        var values = enumType.GetEnumValues();
        // Each value is serialized with the options and read back as a string, so enums must be
        // written as strings; a numeric enum converter would make GetValue<string> throw.
        return new EnumSchema(values.Cast<object>().Select(val => JsonSerializer.SerializeToNode(val, enumType, _serializerOptions)!.GetValue<string>()).ToArray());
    }

    private CopilotJsonSchema PolymorphicSchema(Type baseType, JsonPolymorphismOptions polymorphism, bool isNullableUsage)
    {
        // Nullable usage is part of the key, so one base type used both nullable and non-nullable
        // gets two separate definitions.
        var schemaKey = new SchemaKey(baseType, isNullableUsage);
        if (_knownSchemas.Add(schemaKey))
        {

            return new AnyOfSchema(polymorphism.DerivedTypes.Select(derivedType =>
            {
                return PolymorphicVariantSchema(polymorphism, derivedType);
            }).ToArray<CopilotJsonSchema>(), schemaKey);
        }
        else
        {
            _referencedSchemas.Add(schemaKey);
            return new ReferenceSchema(schemaKey);
        }
    }

    private ObjectSchema PolymorphicVariantSchema(JsonPolymorphismOptions polymorphismOptions, JsonDerivedType derivedType)
    {
        // Only string discriminators are supported; for example, an int discriminator throws here.
        string? discriminator = derivedType.TypeDiscriminator as string;
        if (discriminator is null)
        {
            throw new NotSupportedException($"'{derivedType.DerivedType.FullName}' uses a non-string type discriminator");
        }

        // The discriminator comes first as a single-value enum, e.g. "$type" limited to
        // ["circle"], followed by the derived type's own properties.
        Dictionary<string, CopilotJsonSchema> properties = new()
        {
            [polymorphismOptions.TypeDiscriminatorPropertyName] = new EnumSchema([discriminator]),
        };

        properties.AddRange(ObjectSchemaProperties(_serializerOptions.GetTypeInfo(derivedType.DerivedType)));
        return new ObjectSchema(properties);
    }

    private CopilotJsonSchema ObjectSchema(JsonTypeInfo typeInfo, bool isNullableUsage)
    {
        // Structs are always inlined and never registered, so they never become references.
        if (typeInfo.Type.IsValueType)
        {
            return new ObjectSchema(ObjectSchemaProperties(typeInfo));
        }

        SchemaKey schemaKey = new SchemaKey(typeInfo.Type, isNullableUsage);
        if (_knownSchemas.Add(schemaKey))
        {
            return new ObjectSchema(ObjectSchemaProperties(typeInfo), schemaKey);
        }
        else
        {
            _referencedSchemas.Add(schemaKey);
            return new ReferenceSchema(schemaKey);
        }
    }

    private Dictionary<string, CopilotJsonSchema> ObjectSchemaProperties(JsonTypeInfo typeInfo)
    {
        // Property names are the JSON names from the metadata, and nullability comes from the
        // getter's annotation.
        return typeInfo.Properties.Where(ShouldIncludeProperty).ToDictionary(p => p.Name, p =>
        {
            var schema = BuildSchema(p.PropertyType, p.IsGetNullable).HoistReference();
            schema.Description = p.AttributeProvider?.GetCustomAttribute<DescriptionAttribute>(inherit: false)?.Description;

            return schema;
        });
    }

    /// <summary>
    /// Maps primitives to JSON types, e.g. long to "integer", decimal to "number", Guid to
    /// "string"/"uuid"; anything unlisted, such as TimeSpan, throws.
    /// </summary>
    private static CopilotJsonSchema ScalarSchema(Type type) => Type.GetTypeCode(type) switch
    {
        TypeCode.String => new ScalarSchema("string"),
        TypeCode.Char => new ScalarSchema("string"),
        TypeCode.Byte or TypeCode.SByte or TypeCode.Int16 or TypeCode.UInt16 or TypeCode.Int32 or TypeCode.UInt32 or TypeCode.Int64 or TypeCode.UInt64 =>
            new ScalarSchema("integer"),
        TypeCode.Single or TypeCode.Double or TypeCode.Decimal => new ScalarSchema("number"),
        TypeCode.Boolean => new ScalarSchema("boolean"),
        TypeCode.DateTime => new ScalarSchema("string", "date-time"),
        _ when type == typeof(Guid) => new ScalarSchema("string", "uuid"),
        _ when type == typeof(Uri) => new ScalarSchema("string"),
        _ when type == typeof(byte[]) => new ScalarSchema("string"),
        _ => throw new NotSupportedException($"Type '{type.FullName}' is not supported in Copilot tool schemas.")
    };

    /// <summary>
    /// Rendering happens only after building has finished, so the context sees every referenced key
    /// collected so far.
    /// </summary>
    private JsonElement ToJsonElement(CopilotJsonSchema schema)
    {
        var context = new JsonSchemaContext(_referencedSchemas);
        var json = schema.ToJson(context, true);
        return JsonSerializer.SerializeToElement(json);
    }

    private static Type? UnwrapReturnType(Type returnType)
    {
        if (returnType == typeof(void) || returnType == typeof(Task) || returnType == typeof(ValueTask)) return null;
        if (returnType.IsGenericType)
        {
            var def = returnType.GetGenericTypeDefinition();
            if (def == typeof(Task<>) || def == typeof(ValueTask<>)) return returnType.GetGenericArguments()[0];
        }
        return returnType;
    }

    /// <summary>
    /// Reference types rely on nullable reference annotations; value types count as nullable only
    /// when they are Nullable&lt;T&gt;.
    /// </summary>
    private static bool IsNullableParameter(ParameterInfo parameter)
    {
        if (!parameter.ParameterType.IsValueType)
        {
            return NullableMetadata.IsNullable(parameter);
        }

        // Value types use the runtime's nullable value type support (Nullable<T>).
        return Nullable.GetUnderlyingType(parameter.ParameterType) != null;
    }

    private static bool IsJsonNode(Type type) => typeof(System.Text.Json.Nodes.JsonNode).IsAssignableFrom(type);

    private static bool ShouldIncludeProperty(JsonPropertyInfo property)
    {
        // Excludes persistence-only properties and those ignored always or when reading; other
        // JsonIgnore conditions such as WhenWritingNull keep the property.
        return property.AttributeProvider?.GetCustomAttribute<PersistenceOnlyAttribute>(inherit: false) == null &&
            !(property.AttributeProvider?.GetCustomAttribute<JsonIgnoreAttribute>(inherit: false) is { Condition: JsonIgnoreCondition.Always or JsonIgnoreCondition.WhenReading });
    }
}
