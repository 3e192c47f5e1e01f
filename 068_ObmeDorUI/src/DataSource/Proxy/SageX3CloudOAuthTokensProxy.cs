using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.SageX3.Api;

namespace ObmeDor.UI.DataSource.Proxy;

/// <summary>
/// The oauth tokens proxy provides the SageX3Cloud data source process with its tokens.
/// </summary>
[SingleInstance(As = [typeof(ISageX3CloudOAuthTokensProxy)])]
public class SageX3CloudOAuthTokensProxy:ISageX3CloudOAuthTokensProxy
{
    /// <summary>
    /// Registered as a single instance, so every token request goes through the same provider.
    /// </summary>
    private readonly ISageX3CloudOAuthTokenProvider oAuthTokenProvider;

    public SageX3CloudOAuthTokensProxy(ISageX3CloudOAuthTokenProvider oAuthTokenProvider)
    {
        this.oAuthTokenProvider = oAuthTokenProvider;
    }
    /// <inheritdoc />
    public Task<OAuthTokens> GetTokens(CancellationToken cancellationToken) => oAuthTokenProvider.GetToken(cancellationToken);
}
