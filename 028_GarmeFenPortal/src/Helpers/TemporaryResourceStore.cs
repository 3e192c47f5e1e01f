/*
 * Keeps resources in the shared cache under a "TempResource:" key prefix with absolute expiry.
 * Entries can be marked single-use, and such an entry is removed the first time it is read
 * successfully.
 */
using System.Diagnostics.CodeAnalysis;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Resources;
using Pelvazo.Caching;

namespace GarmeFen.Portal.Helpers;

[SingleInstance(As = [typeof(ITemporaryResourceStore)])]
public class TemporaryResourceStore : ITemporaryResourceStore
{
	private readonly ICacheProvider _cache;
	private readonly ILogger _log;

	public TemporaryResourceStore(ICacheProvider cache, ILogger log)
	{
		_cache = cache;
		_log = log;
	}

	public void StoreResource(string resourceKey, Resource resource, TimeSpan removeAfter, bool singleUse = false) =>
		_cache.Shared.Insert(
			CacheKey(resourceKey),
			new TemporaryResource(resource) { SingleUse = singleUse },
			CacheDependencies.Resource,
			CacheExpireType.Absolute,
			removeAfter
		);

	public bool TryGetResource(string resourceKey, [NotNullWhen(true)] out Resource? resource)
	{
		resource = null;
		try
		{
			string key = CacheKey(resourceKey);
			if (_cache.Shared[key] is TemporaryResource tempResource)
			{
				// The single-use entry is removed before the resource is returned, so any later
				// lookup with the same key misses.
				if (tempResource.SingleUse)
				{
					_cache.Shared.Remove(key);
				}

				resource = tempResource.Resource;
				return true;
			}
		}
		catch (Exception ex)
		{
			// Any cache error is logged and reported as a miss. A missing key or an entry of
			// another type also returns false with a null resource.
			_log.Warning(ex, "Error opening custom live query resource");
		}

		return false;
	}

	private static string CacheKey(string resourceKey) => $"TempResource:{resourceKey}";

	private record TemporaryResource(Resource Resource)
	{
		public bool SingleUse { get; init; }
	}
}
