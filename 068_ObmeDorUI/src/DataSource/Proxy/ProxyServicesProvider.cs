/*
 * Lists the proxy services offered to a data source for one host context. GetAvailableServices is
 * an iterator, so each service is built only when enumeration reaches it. Enumerating again builds
 * fresh per-call proxies for logging, cache, file stream, token stores and schema dependencies,
 * but reuses the injected single instances. The host context acts both as the cache scope and as
 * the context for the token stores and schema dependencies.
 */
namespace ObmeDor.UI.DataSource.Proxy;

using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.DataSource.MYOB.Api;
using Pelvazo.DataSource.SageX3.Api;
using Pelvazo.DataSource.PelvazoDataSource.Api;
using Pelvazo.DataSourceProcess.Host.Api.Proxies;
using ObmeDor.Core.DataSources.OAuth;
using ObmeDor.Core.Source;
using Pelvazo.Wamp;

[SingleInstance(As = new[] { typeof(IProxyServicesProvider) })]
public class ProxyServicesProvider : IProxyServicesProvider
{
    private readonly ILoggerProxyFactory loggerProxyFactory;
    private readonly ICacheProxyFactory cacheProxyFactory;
    private readonly ILogLevelSwitchProxy logLevelSwitchProxy;
    private readonly IHasPelvazoDatabaseConnectionDetailsProxy hasPelvazoDatabaseConnectionDetailsProxy;
    private readonly IHasMyoboAuthAppProxy hasMyobOAuthAppProxy;
    private readonly IOAuthAccessTokenStoreProxyFactory oAuthAccessTokenStoreProxyFactory;
    private readonly IDataSourceSchemaDependenciesProxyFactory dataSourceSchemaDependenciesProxyFactory;
    private readonly ISageX3CloudOAuthTokensProxy sageX3CloudOAuthTokensProxy;

    public ProxyServicesProvider(
        ILoggerProxyFactory loggerProxyFactory,
        ICacheProxyFactory cacheProxyFactory,
        ILogLevelSwitchProxy logLevelSwitchProxy,
        IHasPelvazoDatabaseConnectionDetailsProxy hasPelvazoDatabaseConnectionDetailsProxy,
        IHasMyoboAuthAppProxy hasMyobOAuthAppProxy,
        IOAuthAccessTokenStoreProxyFactory oAuthAccessTokenStoreProxyFactory,
        IDataSourceSchemaDependenciesProxyFactory dataSourceSchemaDependenciesProxyFactory,
        ISageX3CloudOAuthTokensProxy sageX3CloudOAuthTokensProxy)
    {
        this.loggerProxyFactory = loggerProxyFactory;
        this.cacheProxyFactory = cacheProxyFactory;
        this.logLevelSwitchProxy = logLevelSwitchProxy;
        this.hasPelvazoDatabaseConnectionDetailsProxy = hasPelvazoDatabaseConnectionDetailsProxy;
        this.hasMyobOAuthAppProxy = hasMyobOAuthAppProxy;
        this.oAuthAccessTokenStoreProxyFactory = oAuthAccessTokenStoreProxyFactory;
        this.dataSourceSchemaDependenciesProxyFactory = dataSourceSchemaDependenciesProxyFactory;
        this.sageX3CloudOAuthTokensProxy = sageX3CloudOAuthTokensProxy;
    }

    public IEnumerable<IProxyService> GetAvailableServices(
        IDataSourceHostProxyContext dataSourceHostProxyContext,
        StoredFileStreamProxy fileStreamProxy,
        IExceptionDeserializingCacheValueFactory cacheValueFactory,
        IRemoteOAuthTokenRefresher remoteOAuthTokenRefresher,
        ILocalOAuthTokenRefresher localOAuthTokenRefresher,
        ILogger logger)
    {
        // This handler is used only by the file stream wrapper. The cache and token store proxies
        // get their own handlers from their factories.
        var serializingExceptionHandler = new SerializingExceptionHandler();
        // This runs on the first MoveNext, not when GetAvailableServices is called, because the
        // method body only starts when enumeration starts.
        var loggerProxy = this.loggerProxyFactory.CreateProxy(logger);

        yield return new ProxyService<ILoggerProxy>(loggerProxy);
        // The log level switch, the database connection details and OAuth app proxies, and the
        // SageX3 tokens proxy at the end are injected instances yielded unchanged. They are shared
        // across every enumeration and host context.
        yield return new ProxyService<ILogLevelSwitchProxy>(this.logLevelSwitchProxy);
        yield return new ProxyService<IHasPelvazoDatabaseConnectionDetailsProxy>(this.hasPelvazoDatabaseConnectionDetailsProxy);
        yield return new ProxyService<IHasMyoboAuthAppProxy>(this.hasMyobOAuthAppProxy);
        // The host proxy context is accepted here as the ICacheScope, so cache entries are scoped
        // by the same context the token stores use.
        var cacheProxy = this.cacheProxyFactory.CreateProxy(cacheValueFactory, dataSourceHostProxyContext);
        yield return new ProxyService<ICacheProxy>(cacheProxy);
        // The raw StoredFileStreamProxy is never exposed. Only the wrapper is yielded, so its
        // calls go through the serializing exception handler.
        var exceptionHandlingFileStreamProxy = new ExceptionHandlingStoredFileStreamProxy(fileStreamProxy, serializingExceptionHandler);
        yield return new ProxyService<IStoredFileStreamProxy>(exceptionHandlingFileStreamProxy);
        // The single-token and multi-token stores come from separate factory calls. They are
        // distinct object graphs over the same repository, refreshers and host context.
        var oAuthAccessTokenStoreProxy = this.oAuthAccessTokenStoreProxyFactory.CreateSingleTokenProxy(
            remoteOAuthTokenRefresher,
            localOAuthTokenRefresher,
            dataSourceHostProxyContext);
        yield return new ProxyService<IOAuthAccessTokenStoreProxy>(oAuthAccessTokenStoreProxy);
        var oAuthMultipleAccessTokenStoreProxy = this.oAuthAccessTokenStoreProxyFactory.CreateMultipleTokenProxy(
            remoteOAuthTokenRefresher,
            localOAuthTokenRefresher,
            dataSourceHostProxyContext);
        yield return new ProxyService<IOAuthMultipleAccessTokenStoreProxy>(oAuthMultipleAccessTokenStoreProxy);
        var schemaDependenciesProxy = this.dataSourceSchemaDependenciesProxyFactory.CreateProxy(dataSourceHostProxyContext);
        yield return new ProxyService<ISchemaDependenciesProxy>(schemaDependenciesProxy);
        yield return new ProxyService<ISageX3CloudOAuthTokensProxy>(this.sageX3CloudOAuthTokensProxy);
    }
}
