/*
 * Refreshes OAuth tokens in this process. It first asks the data source process, through the WAMP
 * invocation handler, to build a refresh request from the settings and refresh token. It then
 * sends that request with the local token refresher and converts the result to NewOAuthTokens. Any
 * failure is logged as a warning and rethrown.
 */
namespace ObmeDor.UI.DataSource.Proxy;

using System;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using GarmeFen.Core.OAuthTokens;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.Api.Common.OAuth;
using Pelvazo.DataSourceProcess.Api.Proxies;
using ObmeDor.Core.DataSources.OAuth;
using ObmeDor.UI.DataSource.OAuth;
using RefreshToken = GarmeFen.Core.OAuthTokens.RefreshToken;

public class LocalOAuthTokenRefresher : ILocalOAuthTokenRefresher
{
    private readonly IWampProxyInvocationHandler proxyInvocationHandler;
    private readonly ILogger logger;
    private readonly IOAuthTokenRefresher localTokenRefresher;

    public LocalOAuthTokenRefresher(
        IWampProxyInvocationHandler proxyInvocationHandler,
        ILogger logger,
        IOAuthTokenRefresher oAuthTokenRefresher)
    {
        this.proxyInvocationHandler = proxyInvocationHandler;
        this.logger = logger;
        this.localTokenRefresher = oAuthTokenRefresher;
    }

    public async Task<NewOAuthTokens> LocalRefreshTokens(RefreshToken refreshToken, DataSourceSettingCollection settings, CancellationToken cancellationToken)
    {
        try
        {
            this.logger.Debug("Refreshing OAuth token locally");

            // The request comes from IBuildOAuthTokenRequestsProxy, so building it gets the
            // invocation handler's retry rules. The refresh token is cast to string for the remote
            // call.
            var request = await this.proxyInvocationHandler.Get<IBuildOAuthTokenRequestsProxy, RefreshRequest>(
                (p, ct) => p.BuildRefreshRequest(settings, (string)refreshToken, ct),
                this.logger,
                cancellationToken);

            var result = await this.localTokenRefresher.Refresh(request, cancellationToken);
            return result.FromDataSourceApi();
        }
        catch (Exception ex)
        {
            this.logger.Warning(ex, "Failed to refresh OAuth token locally");
            // A bare throw keeps the original exception and its stack trace after the warning is
            // logged.
            throw;
        }
    }
}
