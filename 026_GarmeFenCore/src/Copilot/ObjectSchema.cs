/*
 * Emits a closed JSON Schema object in which every listed property is required. When the context
 * marks its key as referenced, the built body is stored as a shared definition and a $ref node is
 * returned in its place.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GarmeFen.Core.Copilot {
    public record ObjectSchema(IReadOnlyDictionary<string, CopilotJsonSchema> Properties,
                               SchemaKey? ReferenceKey = null) : TypedSchema("object") {
        protected override JsonObject BuildJsonSchema(JsonSchemaContext context) {
            var schema = base.BuildJsonSchema(context);
            if (Properties.Count > 0) {
                var properties = new JsonObject();
                foreach (var (property, propertySchema) in Properties) {
                    properties[property] = propertySchema.ToJson(context);
                }
                schema["properties"] = properties;
                // Every key is listed as required, so no property may be omitted.
                schema["required"] = new JsonArray(Properties.Keys.Select(property => JsonValue.Create(property)).ToArray());
            }
            // Set even with no properties, so an empty object schema accepts only {}.
            schema["additionalProperties"] = false;
            if (ReferenceKey is not null && context.IsReferenced(ReferenceKey.Value)) {
                // The full body goes into the context's definitions, and the caller receives only
                // the reference.
                context.SetDefinition(ReferenceKey.Value, schema);
                return new ReferenceSchema(ReferenceKey.Value).ToJson(context);
            }
            return schema;
        }
    }
}
