/*
 * Refreshes OAuth tokens by calling IRefreshOAuthAccessTokenProxy.Refresh through the WAMP
 * invocation handler, passing the settings and the refresh token as a string. A
 * PelvazoWampException becomes an OAuthRefreshAccessTokenException built from the first inner
 * error. The public method converts a successful result to NewOAuthTokens, and logs any failure as
 * a warning before rethrowing it.
 */
namespace ObmeDor.UI.DataSource.Proxy;

using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using GarmeFen.Core.OAuthTokens;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Proxies;
using Pelvazo.DataSourceProcess.Host.Api;
using ObmeDor.Core.DataSources.OAuth;
using ObmeDor.UI.DataSource.OAuth;
using Pelvazo.Wamp;
using RefreshToken = GarmeFen.Core.OAuthTokens.RefreshToken;
using OAuthTokens = Pelvazo.DataSource.Api.Common.Dto.OAuthTokens;

public class RemoteOAuthTokenRefresher : IRemoteOAuthTokenRefresher
{
    private readonly IWampProxyInvocationHandler proxyInvocationHandler;
    private readonly ILogger logger;

    public RemoteOAuthTokenRefresher(IWampProxyInvocationHandler proxyInvocationHandler, ILogger logger)
    {
        this.proxyInvocationHandler = proxyInvocationHandler;
        this.logger = logger;
    }

    public async Task<NewOAuthTokens> RemoteRefreshTokens(RefreshToken refreshToken, DataSourceSettingCollection settings, CancellationToken cancellationToken)
    {
        try
        {
            this.logger.Debug("Refreshing OAuth token using remote procedure");

            return (await this.Refresh(settings, (string)refreshToken, cancellationToken).ConfigureAwait(false)).FromDataSourceApi();
        }
        catch (Exception ex)
        {
            this.logger.Warning(ex, "Failed to refresh OAuth token using remote procedure");
            throw;
        }
    }

    private async Task<OAuthTokens> Refresh(DataSourceSettingCollection settings, string refreshToken, CancellationToken cancellationToken)
    {
        try
        {
            var tokens = await this.proxyInvocationHandler.Get<IRefreshOAuthAccessTokenProxy, OAuthTokens>(
                (proxy, ct) => proxy.Refresh(settings, refreshToken, ct),
                this.logger,
                cancellationToken).ConfigureAwait(false);
            return tokens;
        }
        catch (PelvazoWampException zeInstances)
        {
            // Only the first inner error is kept, and any later ones are dropped from the
            // exception that is thrown.
            var firstZeInstance = zeInstances.GetInnerExceptions().First();
            // The new exception carries the remote error's message and type name as text instead
            // of the WAMP exception itself, so callers see an OAuth refresh failure.
            throw new OAuthRefreshAccessTokenException(firstZeInstance.OriginalMessage, firstZeInstance.OriginalTypeFullName);
        }
    }
}
