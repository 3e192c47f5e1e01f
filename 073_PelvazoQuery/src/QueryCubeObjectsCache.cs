/*
 * Looks up, per resource, the cube objects its queries use, holding them in a persistent cache
 * region under the resource id with a 30-day sliding expiry. GetCachedOrRecalculate reads or fills
 * the entry through Calculate. It rebuilds any entry whose recorded modification time is older
 * than the resource's current one. Calculate loads the resource as a query part container and
 * stores its modified time next to the keyed collections from IQueryContainerCubeObjects.
 */
using Autofac.AttributeExtensions;
using Serilog;
using System;
using System.Threading.Tasks;
using GarmeFen.Core.Caching.Persistent;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Logging;
using Pelvazo.Query.QueryParts;

namespace Pelvazo.Query;

[InstancePerDependency(As = new[] { typeof(IQueryCubeObjectsCache) })]
public class QueryCubeObjectsCache : IQueryCubeObjectsCache
{
    public static readonly TimeSpan SlidingExpiry = TimeSpan.FromDays(30);
    private const string RegionName = "QueryCubeObjects";
    private readonly IInsecureResourceService _resourceService;
    private readonly IPersistentCache _persistentCache;
    private readonly IQueryContainerCubeObjects _queryContainerCubeObjects;
    private readonly ILogger _logger;

    public QueryCubeObjectsCache(IInsecureResourceService resourceService, IPersistentCache persistentCache, IQueryContainerCubeObjects queryContainerCubeObjects, ILogger logger)
    {
        _resourceService = resourceService;
        _persistentCache = persistentCache;
        _queryContainerCubeObjects = queryContainerCubeObjects;
        _logger = logger;
    }

    public async Task<QueryPartContainerProperties> GetCachedOrRecalculate(ResourceProperties resourceProperties)
    {
        var key = resourceProperties.Id.ToString();
        var cachedOrRecalculate = await _persistentCache.GetOrAdd(RegionName, key, () => Task.FromResult(Calculate(resourceProperties.Id)), SlidingExpiry).ConfigureAwait(false);
        // An entry cached for a resource modified at 10:00, read when the resource now shows
        // 10:05, is invalidated and rebuilt; equal times keep it.
        if (cachedOrRecalculate.ResourceLastModified < resourceProperties.Modified)
        {
            _persistentCache.Invalidate(RegionName, key);
            return await _persistentCache.GetOrAdd(RegionName, key, () => Task.FromResult(Calculate(resourceProperties.Id)), SlidingExpiry).ConfigureAwait(false);
        }
        return cachedOrRecalculate;
    }

    private QueryPartContainerProperties Calculate(Guid resourceId)
    {
        // Loading runs inside this scope, which is disposed when Calculate returns.
        using var _ = new SystemUserContext();
        var resource = _resourceService.GetResourceForRead(resourceId);
        // Throws InvalidCastException if the resource is not a query part container.
        var queryPartContainer = (IQueryPartContainer)resource;
        using var __ = _logger.WithTiming(l => l.Debug("Calculated query cube objects for resource {@Resource}", resource));
        return new QueryPartContainerProperties
        {
            ResourceLastModified = resource.Modified,
            KeyedQueryCubeObjectCollections = _queryContainerCubeObjects.KeyedCubeObjectsUsedByQueryContainer(queryPartContainer)
        };
    }
}
