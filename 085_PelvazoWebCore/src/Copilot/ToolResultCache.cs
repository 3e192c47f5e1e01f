/*
 * Caches tool call results in the shared cache as JSON keyed by call id, expiring one day after
 * insertion. Store snapshots the tool name, arguments, result and the provider's current
 * invalidation key. TryGet rebuilds the call and returns it only while the provider still yields
 * that same key for the given context, and Remove drops the entry.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using Autofac.AttributeExtensions;
using Microsoft.Extensions.AI;
using GarmeFen.Core.Copilot;
using Pelvazo.Caching;

namespace Pelvazo.Web.Core.Copilot;

/// <summary>
/// Implementation of <see cref="IToolResultCache"/> that caches the output of tool calls,.
/// </summary>
[SingleInstance(As = new[] { typeof(IToolResultCache) })]
public class ToolResultCache : IToolResultCache
{
    /// <summary>
    /// The time an item should be cached.
    /// </summary>
    private static readonly TimeSpan Lifetime = TimeSpan.FromDays(1);

    private sealed record CacheEntry(string ToolName, IDictionary<string, object> Arguments, string InvalidationKey, object Result);

    private ICopilotToolProvider _toolProvider;
    private ICacheProvider _cacheProvider;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="toolProvider"></param>
    /// <param name="cacheProvider"></param>
    public ToolResultCache(ICopilotToolProvider toolProvider, ICacheProvider cacheProvider)
    {
        _toolProvider = toolProvider;
        _cacheProvider = cacheProvider;
    }

    /// <inheritdoc />
    public void Store(FunctionResultContent result, FunctionCallContent call, CopilotContext context)
    {
        // After the JSON round trip, argument values and the result come back as JsonElement
        // rather than their original types.
        string encoded = JsonSerializer.Serialize(new CacheEntry(call.Name, call.Arguments,
            _toolProvider.GetCacheInvalidationKey(call, context), result.Result), AIJsonUtilities.DefaultOptions);
        _cacheProvider.Shared.Insert(call.CallId, encoded, PelvazoCacheDependency.Empty, CacheExpireType.Absolute,
            Lifetime);
    }

    /// <inheritdoc />
    public CachedToolCall? TryGet(string callId, CopilotContext context)
    {
        // Missing or non-string cache values count as misses.
        if (_cacheProvider.Shared[callId] is not string item)
            return null;
        if (JsonSerializer.Deserialize<CacheEntry>(item, AIJsonUtilities.DefaultOptions) is not { } cached)
            return null;
        var call = new FunctionCallContent(callId, cached.ToolName, cached.Arguments);
        // A differing key counts as a miss but leaves the stale entry in place until it expires or
        // Remove is called.
        if (_toolProvider.GetCacheInvalidationKey(call, context) != cached.InvalidationKey)
            return null;
        return new(call, cached.Result);
    }

    /// <inheritdoc />
    public void Remove(string callId)
    {
        _cacheProvider.Shared.Remove(callId);
    }
}
