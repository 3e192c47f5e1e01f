/*
 * Hands out a new Sage X3 cloud OAuth tokens proxy on each call, every one wrapping the single
 * token provider injected into this single-instance factory.
 */
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.SageX3.Api;

namespace ObmeDor.UI.DataSource.Proxy;

[SingleInstance(As = [typeof(ISageX3CloudOAuthTokensProxyFactory)])]
public class SageX3CloudOAuthTokensProxyFactory : ISageX3CloudOAuthTokensProxyFactory
{
    private readonly ISageX3CloudOAuthTokenProvider _oAuthTokenProvider;

    public SageX3CloudOAuthTokensProxyFactory(ISageX3CloudOAuthTokenProvider oAuthTokenProvider)
    {
        _oAuthTokenProvider = oAuthTokenProvider;
    }

    public ISageX3CloudOAuthTokensProxy CreateProxy()
        => new SageX3CloudOAuthTokensProxy(_oAuthTokenProvider);
}
