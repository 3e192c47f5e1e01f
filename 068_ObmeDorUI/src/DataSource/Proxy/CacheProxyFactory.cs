/*
 * Builds the cache proxy given to a data source for one cache scope: a CacheProxy over the shared
 * data source cache and table id converter, wrapped in ExceptionHandlingCacheProxy with a
 * SerializingExceptionHandler.
 */
namespace ObmeDor.UI.DataSource.Proxy;

using Autofac.AttributeExtensions;
using Pelvazo.DataSourceProcess.Host.Api.Proxies;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource.RemoteDataSourceCommon.Host;
using Pelvazo.Wamp;

[SingleInstance(As = new[] { typeof(ICacheProxyFactory) })]
public class CacheProxyFactory : ICacheProxyFactory
{
    private readonly IVirtualTableIdConverter virtualTableIdConverter;
    private readonly IDataSourceCache dataSourceCache;

    public CacheProxyFactory(IVirtualTableIdConverter virtualTableIdConverter, IDataSourceCache dataSourceCache)
    {
        this.virtualTableIdConverter = virtualTableIdConverter;
        this.dataSourceCache = dataSourceCache;
    }

    public ICacheProxy CreateProxy(IExceptionDeserializingCacheValueFactory cacheValueFactory, ICacheScope cacheScope)
    {
        // Each call makes a new proxy and handler. Only the converter and cache are shared,
        // because the factory is a single instance.
        return new ExceptionHandlingCacheProxy(
            new CacheProxy(cacheValueFactory, this.dataSourceCache, cacheScope, this.virtualTableIdConverter),
            new SerializingExceptionHandler());
    }
}
