using Autofac.AttributeExtensions;
using Pelvazo.Caching;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource;

/// <summary>
/// The strings a data source process caches through its cache proxy, kept in the shared application cache. An
/// entry is found by the generation the data source's scope holds for its key (a table's, the table list's), the key
/// and the version: a new generation (<see cref="Overwrite"/>, or the scope's own change) leaves older values behind.
/// A key the scope holds no generation for yet gets one on first use, so two data sources never share an entry.
/// </summary>
[SingleInstance(As = new[] { typeof(IDataSourceCache) })]
public class DataSourceCache : ThreadSafeCache<string>, IDataSourceCache
{
    private readonly ICacheProvider cache;

    public DataSourceCache(ICacheProvider cache) : base(cache)
    {
        this.cache = cache;
    }

    protected override TimeSpan Timeout => TimeSpan.FromHours(8.0);

    protected override PelvazoCacheDependency CacheDependency => CacheDependencies.ExternalServices;

    public Task<string> GetOrAdd(ICacheScope scope, string key, Func<Task<string>> valueFactory, Version version)
    {
        return GetOrAddCompleted(CacheKey("key", Generation(scope.KeyGenerations, key), key, version), valueFactory);
    }

    public Task<string> Overwrite(ICacheScope scope, string key, Func<Task<string>> valueFactory, Version version)
    {
        // The key's schema changed: a new generation for it, and for the data source as a whole.
        lock (scope.KeyGenerations)
            scope.KeyGenerations[key] = Guid.NewGuid();
        scope.GlobalGenerationId = GlobalGenerationId.New();
        return GetOrAdd(scope, key, valueFactory, version);
    }

    public Task<string> GetOrAddTableProperty(ICacheScope scope, VirtualTableId tableId, string key, Func<Task<string>> valueFactory, Version version)
    {
        return GetOrAddCompleted(CacheKey("table", Generation(scope.TableKeyGenerations, tableId), key, version), valueFactory);
    }

    public Task<string> GetOrAddTablesProperty(ICacheScope scope, string key, Func<Task<string>> valueFactory, Version version)
    {
        // A value over the table list goes stale with the list as well as with its key.
        return GetOrAddCompleted(CacheKey("tables", Generation(scope.TablesKeyGenerations, key), key + ";list:" + scope.TablesGenerationId.Value, version), valueFactory);
    }

    // A value whose fetch failed or was cancelled (with the first caller's token) is not kept for later callers.
    private Task<string> GetOrAddCompleted(string cacheKey, Func<Task<string>> valueFactory)
    {
        var task = GetOrAdd(cacheKey, valueFactory);
        task.ContinueWith(_ => cache.Shared.Remove(cacheKey), TaskContinuationOptions.NotOnRanToCompletion);
        return task;
    }

    private static Guid Generation<TKey>(IDictionary<TKey, Guid> generations, TKey key)
    {
        lock (generations)
        {
            if (!generations.TryGetValue(key, out var generation))
            {
                generation = Guid.NewGuid();
                generations[key] = generation;
            }
            return generation;
        }
    }

    private static string CacheKey(string kind, Guid generation, string key, Version version) => $"dataSourceCache;{kind};gen:{generation};key:{key};version:{version}";
}
