using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using GarmeFen.Core.Resources.Serialization;

namespace GarmeFen.Core.Copilot.JsonPatching;

/// <summary>
/// Helpers of the copilot's model patcher: typed walks of a model's JSON and the GUIDs its string values hold.
/// </summary>
public static class JsonPatchHelpers
{
    private static readonly Regex GuidPattern = new(
        "[0-9a-fA-F]{8}-[0-9a-fA-F]{4}-[0-9a-fA-F]{4}-[0-9a-fA-F]{4}-[0-9a-fA-F]{12}", RegexOptions.Compiled);

    /// <summary>
    /// The JSON as the root of a typed walk, the root being a <typeparamref name="TModel"/>.
    /// </summary>
    public static TypedJsonNode GetTypedJson<TModel>(this JsonObject json)
        => new(json, typeof(TModel), null, JsonSerializationOptions.ForCopilot);

    /// <summary>
    /// The first GUID in the node's string value; null when the node holds no string or the string no GUID.
    /// </summary>
    public static string? GuidInStringValue(this TypedJsonNode node)
        => node.Json is JsonValue value && value.TryGetValue<string>(out var text) && GuidPattern.Match(text) is { Success: true } match
            ? match.Value
            : null;

    /// <summary>
    /// The GUIDs the nodes' string values hold, skipping nodes with none.
    /// </summary>
    public static IEnumerable<string> GuidValues(this IEnumerable<TypedJsonNode> nodes)
        => nodes.Select(GuidInStringValue).Where(guid => guid != null)!;
}
