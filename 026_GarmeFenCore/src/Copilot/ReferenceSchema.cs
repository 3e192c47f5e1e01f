/*
 * Produces a single-key {"$ref": ...} node whose target the context resolves from the key.
 */
using System.Text.Json.Nodes;

namespace GarmeFen.Core.Copilot {
    public record ReferenceSchema(SchemaKey Key) : CopilotJsonSchema {
        protected override JsonObject BuildJsonSchema(JsonSchemaContext context) {
            return new JsonObject {
                ["$ref"] = context.GetReference(Key)
            };
        }
    }
}
