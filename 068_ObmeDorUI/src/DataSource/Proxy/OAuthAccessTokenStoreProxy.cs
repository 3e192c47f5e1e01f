/*
 * Presents a multi-token store as a single-token store: every Get asks the inner store for the
 * token under one fixed name.
 */
namespace ObmeDor.UI.DataSource.Proxy;

using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Host.Api.Proxies;

public class OAuthAccessTokenStoreProxy : IOAuthAccessTokenStoreProxy
{
    /// <summary>
    /// The one name every Get uses, so tokens stored under any other name cannot be reached through
    /// this proxy.
    /// </summary>
    public static readonly string SingletonToken = "SINGLETON_TOKEN";

    private readonly IOAuthMultipleAccessTokenStoreProxy internalProxy;

    public OAuthAccessTokenStoreProxy(IOAuthMultipleAccessTokenStoreProxy multipleAccessTokenStoreProxy)
    {
        this.internalProxy = multipleAccessTokenStoreProxy;
    }

    public Task<OAuthTokens> Get(CancellationToken cancellationToken)
    {
        return this.internalProxy.Get(SingletonToken, cancellationToken);
    }
}
