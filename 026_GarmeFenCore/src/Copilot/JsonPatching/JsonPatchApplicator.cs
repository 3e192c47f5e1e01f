/*
 * Every operation is reduced to Get, Add and Remove on a container found by Parent, which walks
 * the JSON Pointer tokens down to the holder of the last token. Operations are applied one at a
 * time with no rollback, so when one throws, the earlier ones have already changed the document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GarmeFen.Core.Copilot.JsonPatching;

/// <summary>
/// Applies RFC 6902 JSON Patch operations in order to a JSON document in place. A patch the document can't take
/// (a missing path, a failed test) throws <see cref="InvalidToolUsageException"/>, so the model is told why.
/// </summary>
public static class JsonPatchApplicator
{
    public static void Apply(JsonObject document, IEnumerable<JsonPatchOperation> operations)
    {
        foreach (var operation in operations)
        {
            Apply(document, operation);
        }
    }

    private static void Apply(JsonObject document, JsonPatchOperation operation)
    {
        switch (operation.Op)
        {
            case JsonPatchOp.Add:
                // The value is deep-cloned because a JsonNode can have only one parent; adding
                // operation.Value itself would fail if that node were used again.
                Add(document, operation.Path, operation.Value?.DeepClone());
                break;
            case JsonPatchOp.Remove:
                Remove(document, operation.Path);
                break;
            case JsonPatchOp.Replace:
                // Removing first makes a missing path fail. On an array the insert reuses the
                // freed index: replacing /items/1 in [a,b,c] gives [a,c], then [a,x,c].
                Remove(document, operation.Path);
                Add(document, operation.Path, operation.Value?.DeepClone());
                break;
            case JsonPatchOp.Move:
            {
                var from = RequireFrom(operation);
                // The trailing slash in the prefix check allows moving /a to /ab but rejects
                // moving /a to /a/b.
                if (operation.Path.StartsWith(from + "/", StringComparison.Ordinal))
                    throw new InvalidToolUsageException($"Cannot move '{from}' into its own child '{operation.Path}'.");
                // The node itself is moved, not cloned. It leaves its old parent in Remove before
                // Add attaches it, which one parent per node requires.
                var value = Get(document, from);
                Remove(document, from);
                Add(document, operation.Path, value);
                break;
            }
            case JsonPatchOp.Copy:
                Add(document, operation.Path, Get(document, RequireFrom(operation))?.DeepClone());
                break;
            case JsonPatchOp.Test:
                // Get throws for a missing path, so testing an absent path reports a path error,
                // not a failed test.
                if (!JsonNode.DeepEquals(Get(document, operation.Path), operation.Value))
                    throw new InvalidToolUsageException($"Test failed: the value at '{operation.Path}' is not the expected value.");
                break;
            default:
                throw new InvalidToolUsageException($"Unknown JSON Patch operation '{operation.Op}'.");
        }
    }

    private static string RequireFrom(JsonPatchOperation operation)
        => operation.From ?? throw new InvalidToolUsageException($"'{operation.Op}' needs a 'from' path.");

    private static JsonNode? Get(JsonObject document, string path)
    {
        var (parent, token) = Parent(document, path);
        // A null parent happens only for the root pointer "", which names the whole document.
        if (parent == null)
            return document;
        switch (parent)
        {
            case JsonObject obj when obj.TryGetPropertyValue(token, out var value):
                return value;
            // allowEnd is false here, so "-" and an index equal to Count name no element.
            case JsonArray array when TryIndex(array, token, false, out var index):
                return array[index];
            default:
                throw PathNotFound(path);
        }
    }

    private static void Add(JsonObject document, string path, JsonNode? value)
    {
        var (parent, token) = Parent(document, path);
        switch (parent)
        {
            case null:
                throw new InvalidToolUsageException("The whole document can't be replaced; patch its properties.");
            case JsonObject obj:
                // The indexer adds or overwrites, so adding an existing property replaces its
                // value.
                obj[token] = value;
                break;
            case JsonArray array when token == "-":
                array.Add(value);
                break;
            // allowEnd is true, so an index equal to Count appends: with 3 items, token "3"
            // inserts at the end.
            case JsonArray array when TryIndex(array, token, true, out var index):
                array.Insert(index, value);
                break;
            default:
                throw PathNotFound(path);
        }
    }

    private static void Remove(JsonObject document, string path)
    {
        var (parent, token) = Parent(document, path);
        switch (parent)
        {
            case JsonObject obj when obj.ContainsKey(token):
                obj.Remove(token);
                break;
            case JsonArray array when TryIndex(array, token, false, out var index):
                array.RemoveAt(index);
                break;
            default:
                throw PathNotFound(path);
        }
    }

    /// <summary>
    /// The container the pointer's last token lives in (null for the root pointer "") and that token, unescaped.
    /// </summary>
    private static (JsonNode? Parent, string Token) Parent(JsonObject document, string path)
    {
        if (path == "")
            return (null, "");
        if (!path.StartsWith("/", StringComparison.Ordinal))
            throw new InvalidToolUsageException($"'{path}' is not a JSON Pointer: it must start with '/'.");

        // "~1" is decoded before "~0", so "~01" becomes the text "~1" and not "/".
        var tokens = path.Substring(1).Split('/').Select(t => t.Replace("~1", "/").Replace("~0", "~")).ToArray();
        JsonNode? current = document;
        // Every token but the last is walked. A JSON null along the way also ends in PathNotFound
        // through the ??.
        foreach (var token in tokens.Take(tokens.Length - 1))
        {
            current = current switch
            {
                JsonObject obj when obj.TryGetPropertyValue(token, out var child) => child,
                JsonArray array when TryIndex(array, token, false, out var index) => array[index],
                _ => null,
            } ?? throw PathNotFound(path);
        }

        return (current, tokens[tokens.Length - 1]);
    }

    /// <summary>
    /// Leading zeros such as "01" are rejected while "0" is allowed; allowEnd lets the index equal
    /// Count for inserts.
    /// </summary>
    private static bool TryIndex(JsonArray array, string token, bool allowEnd, out int index)
        => int.TryParse(token, out index) && index >= 0 && (index < array.Count || (allowEnd && index == array.Count))
           && (token == "0" || !token.StartsWith("0", StringComparison.Ordinal));

    private static InvalidToolUsageException PathNotFound(string path)
        => new($"Path '{path}' does not exist in the document.");
}
