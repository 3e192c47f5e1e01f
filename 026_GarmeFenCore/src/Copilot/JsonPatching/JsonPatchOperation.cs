using System.ComponentModel;
using System.Text.Json.Nodes;

namespace GarmeFen.Core.Copilot.JsonPatching;

/// <summary>
/// One RFC 6902 JSON Patch operation as a tool receives it from the language model: "op", "path" (a JSON Pointer),
/// "value" (add, replace, test) and "from" (move, copy).
/// </summary>
public record JsonPatchOperation(
    JsonPatchOp Op,
    [property: Description("JSON Pointer (RFC 6901) of the target location.")] string Path,
    [property: Description("The value to add, replace with, or test against.")] JsonNode? Value = null,
    [property: Description("JSON Pointer of the source location for move and copy.")] string? From = null);
