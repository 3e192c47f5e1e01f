/*
 * Builds a JSON Schema array node by adding an items entry, built with the same context, to the
 * base typed schema.
 */
using System.Text.Json.Nodes;

namespace GarmeFen.Core.Copilot {
    public record ArraySchema(CopilotJsonSchema ItemSchema) : TypedSchema("array") {
        protected override JsonObject BuildJsonSchema(JsonSchemaContext context) {
            var schema = base.BuildJsonSchema(context);
            schema["items"] = ItemSchema.ToJson(context);
            return schema;
        }
    }
}
