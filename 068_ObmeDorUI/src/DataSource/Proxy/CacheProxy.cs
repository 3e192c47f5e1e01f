/*
 * Serves cache requests by forwarding each call to a data source cache under one fixed cache
 * scope. Every method parses the version string with System.Version.Parse and turns the value
 * factory id into a delegate that, when invoked, fetches the value through the
 * exception-deserializing factory. Table ids arrive in serialization form and are converted before
 * the cache is called. No remote value fetch happens here directly; it happens only if the cache
 * invokes the delegate.
 */
using Pelvazo.DataSourceProcess.Host.Api.Proxies;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource.RemoteDataSourceCommon.Host;

namespace ObmeDor.UI.DataSource.Proxy;

public class CacheProxy : ICacheProxy
{
    private IExceptionDeserializingCacheValueFactory valueFactory;
    private readonly IDataSourceCache cache;
    private readonly ICacheScope cacheScope;
    private IVirtualTableIdConverter virtualTableIdConverter;

    public CacheProxy(IExceptionDeserializingCacheValueFactory valueFactory, IDataSourceCache cache, ICacheScope cacheScope, IVirtualTableIdConverter virtualTableIdConverter)
    {
        this.valueFactory = valueFactory;
        this.cache = cache;
        this.cacheScope = cacheScope;
        this.virtualTableIdConverter = virtualTableIdConverter;
    }

    public Task<string> GetOrAdd(string key, Guid valueFactoryId, string version, CancellationToken cancellationToken)
    {
        // System.Version.Parse throws before the cache is reached if the string is malformed or
        // has fewer than two parts, e.g. "1.2" parses but "1" throws ArgumentException.
        return cache.GetOrAdd(cacheScope, key, CreateValueFactory(valueFactoryId, cancellationToken), System.Version.Parse(version));
    }

    public Task<string> Overwrite(string key, Guid valueFactoryId, string version, CancellationToken cancellationToken)
    {
        return cache.Overwrite(cacheScope, key, CreateValueFactory(valueFactoryId, cancellationToken), System.Version.Parse(version));
    }

    public Task<string> GetOrAddTableProperty(Pelvazo.DataSourceProcess.Host.Api.Dto.TableId tableId, string key, Guid valueFactoryId, string version, CancellationToken cancellationToken)
    {
        // The table id is converted from its serialization model before the lookup, so a failing
        // conversion stops the call before any cache work.
        return cache.GetOrAddTableProperty(cacheScope, virtualTableIdConverter.FromSerializationModel(tableId), key, CreateValueFactory(valueFactoryId, cancellationToken), System.Version.Parse(version));
    }

    public Task<string> GetOrAddTablesProperty(string key, Guid valueFactoryId, string version, CancellationToken cancellationToken)
    {
        return cache.GetOrAddTablesProperty(cacheScope, key, CreateValueFactory(valueFactoryId, cancellationToken), System.Version.Parse(version));
    }

    /// <summary>
    /// The delegate captures the id and the caller's token, so a later fetch through it is still
    /// cancelled by the original request's token.
    /// </summary>
    private Func<Task<string>> CreateValueFactory(Guid valueFactoryId, CancellationToken cancellationToken)
    {
        return () => valueFactory.GetValue(valueFactoryId, cancellationToken);
    }
}
