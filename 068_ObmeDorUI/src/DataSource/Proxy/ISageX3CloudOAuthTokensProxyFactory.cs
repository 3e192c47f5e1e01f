/*
 * Factory interface whose CreateProxy returns an ISageX3CloudOAuthTokensProxy.
 */
#nullable enable
using ObmeDor.CubeModel;

namespace ObmeDor.UI.DataSource.Proxy;

public interface ISageX3CloudOAuthTokensProxyFactory
{
    global::Pelvazo.DataSource.SageX3.Api.ISageX3CloudOAuthTokensProxy CreateProxy();
}
