/*
 * Assembles OAuth token store proxies for a data source host. CreateMultipleTokenProxy combines
 * the factory's shared repository, clock, settings converter, refresh queue and refresh token
 * validator with the refreshers and host context passed per call. It then wraps the store in the
 * exception-handling decorator. CreateSingleTokenProxy calls that method, fixes it to the
 * singleton token name and wraps it again.
 */
namespace ObmeDor.UI.DataSource.Proxy;

using Autofac.AttributeExtensions;
using GarmeFen.Core.OAuthTokens;
using Pelvazo.DataSourceProcess.Host.Api.Proxies;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using Pelvazo.Time;
using Pelvazo.Wamp;

[SingleInstance(As = new[] { typeof(IOAuthAccessTokenStoreProxyFactory) })]
public class OAuthAccessTokenStoreProxyFactory : IOAuthAccessTokenStoreProxyFactory
{
    private readonly ICachingOAuthTokensRepository oAuthTokensRepository;
    private readonly IClock clock;
    private readonly IDataSourceSettingsCollectionConverter settingsConverter;
    private readonly IOAuthTokenRefreshQueue oAuthTokenRefreshQueue;
    private readonly IDataSourceRefreshTokenValidator refreshTokenValidator;

    public OAuthAccessTokenStoreProxyFactory(
        ICachingOAuthTokensRepository oAuthTokensRepository,
        IClock clock,
        IDataSourceSettingsCollectionConverter settingsConverter,
        IOAuthTokenRefreshQueue oAuthTokenRefreshQueue,
        IDataSourceRefreshTokenValidator refreshTokenValidator)
    {
        this.oAuthTokensRepository = oAuthTokensRepository;
        this.clock = clock;
        this.settingsConverter = settingsConverter;
        this.oAuthTokenRefreshQueue = oAuthTokenRefreshQueue;
        this.refreshTokenValidator = refreshTokenValidator;
    }

    // The inner multi-token proxy built here is a separate instance from any proxy returned by a
    // direct CreateMultipleTokenProxy call.
    public IOAuthAccessTokenStoreProxy CreateSingleTokenProxy(
        IRemoteOAuthTokenRefresher remoteOAuthTokenRefresher,
        ILocalOAuthTokenRefresher localOAuthTokenRefresher,
        IDataSourceHostProxyContext hostProxyContext)
    {
        // The single-token proxy ends up with two exception-handling layers: the inner one from
        // CreateMultipleTokenProxy and this outer one.
        return new ExceptionHandlingOAuthAccessTokenStoreProxy(
            new OAuthAccessTokenStoreProxy(this.CreateMultipleTokenProxy(remoteOAuthTokenRefresher, localOAuthTokenRefresher, hostProxyContext)),
            new SerializingExceptionHandler());
    }

    public IOAuthMultipleAccessTokenStoreProxy CreateMultipleTokenProxy(
        IRemoteOAuthTokenRefresher remoteOAuthTokenRefresher,
        ILocalOAuthTokenRefresher localOAuthTokenRefresher,
        IDataSourceHostProxyContext hostProxyContext)
    {
        // Each call gets its own SerializingExceptionHandler, while the injected dependencies are
        // shared by every proxy.
        return new ExceptionHandlingMultipleOAuthAccessTokenStoreProxy(
            new OAuthMultipleAccessTokenStoreProxy(
                this.oAuthTokensRepository,
                remoteOAuthTokenRefresher,
                hostProxyContext,
                this.clock,
                localOAuthTokenRefresher,
                this.settingsConverter,
                this.oAuthTokenRefreshQueue,
                this.refreshTokenValidator),
            new SerializingExceptionHandler());
    }
}
