/*
 * Applies JSON Patch operations to a model by round-tripping it through JSON with the Copilot
 * serializer options. It then repairs GUID-bearing values so that new objects do not collide with
 * existing ones. GUIDs in the original serialized model are collected first. In the updated JSON,
 * any GUID absent from that set is replaced by a freshly generated one, consistently across all
 * nodes sharing it. Duplicate object IDs abort with InvalidToolUsageException. A concurrent cache
 * records per string type whether it may contain GUIDs.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

using Autofac.AttributeExtensions;

using GarmeFen.Core.Copilot.JsonPatching;
using GarmeFen.Core.Resources.Serialization;
using GarmeFen.Core.Resources.Serialization.Attributes;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Primitives;

namespace GarmeFen.Core.Copilot;

[SingleInstance]
public class CopilotModelPatcher
{
    /// <summary>
    /// Caches, per TypedString subtype, whether it carries MayContainGuidAttribute, so the
    /// attribute lookup runs once per type.
    /// </summary>
    private readonly ConcurrentDictionary<Type, bool> _stringTypesThatMayContainGuids = new();

    // Apply a set of JSON Patch operations to the existing model and fix up any ID issues
    public TModel ApplyPatch<TModel>(TModel existingModel, JsonPatchOperation[] operations)
        where TModel : class
    {
        // Apply patch as JSON
        JsonObject originalJson = Serialize(existingModel);
        // The clone keeps originalJson untouched, so it can still supply the original IDs after
        // the patch mutates updatedJson.
        var updatedJson = (JsonObject)originalJson.DeepClone();
        JsonPatchApplicator.Apply(updatedJson, operations);

        return FixPatchedModel<TModel>(originalJson, updatedJson);
    }

    // Fix ID issues in a patched model
    public TModel FixPatchedModel<TModel>(TModel existingModel, TModel updatedModel)
        where TModel : class
    {
        // The existing model serves only as the source of original IDs; the result is rebuilt from
        // the updated model's JSON.
        return FixPatchedModel<TModel>(Serialize(existingModel), Serialize(updatedModel));
    }

    private TModel FixPatchedModel<TModel>(JsonObject originalJson,
                                           JsonObject updatedJson)
        where TModel: class
    {
        // First, pre-compute the set of original ids by analyzing the original model
        var originalIds = AllNodesContainingGuids(originalJson.GetTypedJson<TModel>())
            .GuidValues()
            .ToHashSet(StringComparer.OrdinalIgnoreCase);

        // Now re-generate any new objects
        RegenerateNewIds(updatedJson.GetTypedJson<TModel>(), originalIds);

        // Finally, re-deserialize the updated model and return it
        return Deserialize<TModel>(updatedJson);
    }

    /// <summary>
    /// A model that does not serialize to a JSON object, such as null, is reported as invalid tool
    /// usage.
    /// </summary>
    private static JsonObject Serialize<TModel>(
        TModel existingModel)
        where TModel: class =>
        (JsonSerializer.SerializeToNode(existingModel, JsonSerializationOptions.ForCopilot) as JsonObject)
            ?? throw new InvalidToolUsageException("Unable to serialize the existing model for patching.");

    private static TModel Deserialize<TModel>(JsonObject json)
        where TModel : class
    {
        // Only JsonException and NotSupportedException are converted to InvalidToolUsageException;
        // other exceptions propagate unchanged.
        try
        {
            return JsonSerializer.Deserialize<TModel>(json, JsonSerializationOptions.ForCopilot)!;
        }
        catch (JsonException ex)
        {
            throw new InvalidToolUsageException($"Patch produced an invalid model: {ex.Message}");
        }
        catch (NotSupportedException ex)
        {
            throw new InvalidToolUsageException($"Patch produced an invalid model: {ex.Message}");
        }
    }

    private void RegenerateNewIds(
        TypedJsonNode root,
        HashSet<string> originalIds)
    {
        var allNodes = AllNodesContainingGuids(root).ToArray();

        // Only values on ObjectId properties are checked, case-insensitively; because this runs
        // before regeneration, copying an existing object with its ID fails instead of being
        // renamed.
        var duplicateGuids = allNodes
            .Where(n => n.Property?.GetCustomAttribute<ObjectIdAttribute>() != null)
            .GuidValues()
            .GroupBy(id => id, StringComparer.OrdinalIgnoreCase)
            .Any(g => !g.IsSingular());
        if (duplicateGuids)
        {
            throw new InvalidToolUsageException($"Patch cannot be applied because it would result in duplicate object IDs.");
        }

        // Groups every GUID-bearing node by the GUID it holds and keeps groups whose GUID the
        // original lacked; two new nodes sharing one unseen GUID therefore receive the same
        // replacement, keeping links between new objects intact.
        var duplicateKeyIds = allNodes
            .GroupBy(n => JsonPatchHelpers.GuidInStringValue(n), StringComparer.OrdinalIgnoreCase)
            .Where(g => !originalIds.Contains(g.Key));

        // Regenerate new IDs for any key nodes that were not present in the original
        foreach (var dupeGroup in duplicateKeyIds)
        {
            string newId = Guid.NewGuid().ToString();

            // Replace each duplicate occurrence with the new ID
            foreach (var node in dupeGroup)
            {
                // Only the GUID substring is replaced, so a typed string holding text around a
                // GUID keeps that text.
                node.Json.ReplaceWith(
                    JsonValue.Create(
                        node.Json.GetValue<string>().Replace(JsonPatchHelpers.GuidInStringValue(node), newId),
                        default(JsonNodeOptions?)));
            }
        }
    }

    /// <summary>
    /// Walks every typed node in pre-order, keeping TypedGuid values and opted-in typed strings
    /// that actually contain a GUID.
    /// </summary>
    private IEnumerable<TypedJsonNode> AllNodesContainingGuids(TypedJsonNode root)
        => root
            .PreOrder()
            .Where(n => typeof(TypedGuid).IsAssignableFrom(n.Type) || IsTypedStringWithGuid(n));

    private bool IsTypedStringWithGuid(TypedJsonNode n)
    {
        if (!typeof(TypedString).IsAssignableFrom(n.Type))
        {
            return false;
        }

        bool mayContainGuids = _stringTypesThatMayContainGuids.GetOrAdd(n.Type, t => t.GetCustomAttribute<MayContainGuidAttribute>() is not null);
        return mayContainGuids && n.GuidInStringValue() != null;
    }
}
