/*
 * Hands out OAuth tokens by name to a data source. A name is resolved to a token id among the host
 * context's tokens, the stored tokens are read from the caching repository and, if the access
 * token is about to expire, they are refreshed through the refresh queue before being converted to
 * the data source API form. The refresh uses the remote refresher when the context has a data
 * gateway id and the local one otherwise, then passes the result through the refresh token
 * validator. Refreshes run inside a Serilog log context naming the data source or the token.
 */
using Newtonsoft.Json;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using Newtonsoft.Json.Linq;
using Serilog.Context;
using GarmeFen.Core.OAuthTokens;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Host.Api.Proxies;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using ObmeDor.SerializationModel;
using ObmeDor.UI.DataSource.OAuth;
using ObmeDor.UI.DataSource.RemoteDataSourceCommon.Host;
using Pelvazo.Primitives;
using Pelvazo.Time;

namespace ObmeDor.UI.DataSource.Proxy;

public class OAuthMultipleAccessTokenStoreProxy : IOAuthMultipleAccessTokenStoreProxy
{
    private readonly ICachingOAuthTokensRepository oAuthTokensRepository;
    private readonly IRemoteOAuthTokenRefresher remoteOAuthTokenRefresher;
    private readonly IDataSourceHostProxyContext hostProxyContext;
    private readonly IClock clock;
    private readonly ILocalOAuthTokenRefresher localOAuthTokenRefresher;
    private readonly IDataSourceSettingsCollectionConverter settingsConverter;
    private readonly IOAuthTokenRefreshQueue oAuthTokenRefreshQueue;
    private readonly IDataSourceRefreshTokenValidator refreshTokenValidator;

    public OAuthMultipleAccessTokenStoreProxy(
        ICachingOAuthTokensRepository oAuthTokensRepository,
        IRemoteOAuthTokenRefresher remoteOAuthTokenRefresher,
        IDataSourceHostProxyContext hostProxyContext,
        IClock clock,
        ILocalOAuthTokenRefresher localOAuthTokenRefresher,
        IDataSourceSettingsCollectionConverter settingsConverter,
        IOAuthTokenRefreshQueue oAuthTokenRefreshQueue,
        IDataSourceRefreshTokenValidator refreshTokenValidator)
    {
        this.oAuthTokensRepository = oAuthTokensRepository;
        this.remoteOAuthTokenRefresher = remoteOAuthTokenRefresher;
        this.hostProxyContext = hostProxyContext;
        this.clock = clock;
        this.localOAuthTokenRefresher = localOAuthTokenRefresher;
        this.settingsConverter = settingsConverter;
        this.oAuthTokenRefreshQueue = oAuthTokenRefreshQueue;
        this.refreshTokenValidator = refreshTokenValidator;
    }

    /// <summary>
    /// Throws DataSourceTokensNotFoundException both when the name does not resolve to a token id
    /// and when the repository holds no tokens for that id.
    /// </summary>
    public async Task<Pelvazo.DataSource.Api.Common.Dto.OAuthTokens> Get(string tokenName, CancellationToken cancellationToken)
    {
        var namedToken = GetNamedToken(tokenName);
        var tokens = namedToken?.Tokens;

        if (tokens == null)
        {
            throw new DataSourceTokensNotFoundException(tokenName);
        }

        // Tokens are refreshed only when they are deemed expired; otherwise the stored tokens are
        // returned as they are, without a refresh.
        if (IsExpired(tokens))
        {
            // The host settings are converted to their serialization model for each refresh so the
            // refresher gets the current settings.
            tokens = await Refresh(tokens, tokenName, settingsConverter.ToSerializationModel(hostProxyContext.Settings), cancellationToken);
        }

        // The fields are copied into a new OAuthTokens before conversion, so the result carries
        // the refreshed or stored values field by field.
        return new GarmeFen.Core.OAuthTokens.OAuthTokens(tokens.AccessToken, tokens.AccessTokenExpiresInSeconds, tokens.RefreshToken, tokens.RefreshTokenExpiresInSeconds, tokens.ReceivedTime).ToDataSourceApi();
    }

    /// <summary>
    /// The names of the data source's tokens, as the process asks for them by name.
    /// </summary>
    public Task<string[]> GetTokenNames(CancellationToken token)
    {
        return Task.FromResult(hostProxyContext.OAuthTokens.Select(t => oAuthTokensRepository.GetTokenName(t)).ToArray());
    }

    /// <summary>
    /// The returned tuple keeps the token id alongside the tokens; the whole tuple is null when the
    /// name does not resolve.
    /// </summary>
    private (GarmeFen.Core.OAuthTokens.OAuthTokens? Tokens, Guid TokenId)? GetNamedToken(string tokenName)
    {
        var tokenId = GetTokenIdForUniqueTokenName(tokenName);
        if (tokenId != null)
        {
            return (oAuthTokensRepository.GetOAuthTokens(tokenId).Tokens, tokenId.Value);
        }
        return null;
    }

    /// <summary>
    /// A token with no expiry is never expired. Expiry is pulled 30 seconds early: received at
    /// 12:00:00 with 3600 seconds, it counts as expired once the clock is past 12:59:30.
    /// </summary>
    private bool IsExpired(GarmeFen.Core.OAuthTokens.OAuthTokens tokens)
    {
        return tokens.AccessTokenExpiresInSeconds != null && tokens.ReceivedTime + TimeSpan.FromSeconds(tokens.AccessTokenExpiresInSeconds.Value) - TimeSpan.FromSeconds(30) < clock.UtcNow;
    }

    /// <summary>
    /// The name is resolved again here, so a name that no longer resolves throws
    /// DataSourceTokensNotFoundException before the queue is reached.
    /// </summary>
    private async Task<GarmeFen.Core.OAuthTokens.OAuthTokens?> Refresh(GarmeFen.Core.OAuthTokens.OAuthTokens tokensToRefresh, string tokenName, DataSourceSettingCollection settings, CancellationToken cancellationToken)
    {
        // The log context stays pushed until the method returns, which is after the queued refresh
        // is awaited, so log events written during the refresh carry these properties.
        using var context = AddLoggingContext(tokenName, tokensToRefresh);

        var oAuthTokenId = GetTokenIdForUniqueTokenName(tokenName) ?? throw new DataSourceTokensNotFoundException(tokenName);

        // The queue receives the old tokens, the token id and a delegate that does the actual
        // refresh; the value the queue returns is what Get hands back.
        return await oAuthTokenRefreshQueue.Refresh(tokensToRefresh, oAuthTokenId, async (ct) => await GetRefreshedTokens(tokensToRefresh, settings, ct), cancellationToken);
    }

    private IDisposable AddLoggingContext(string tokenName, GarmeFen.Core.OAuthTokens.OAuthTokens tokens)
    {
        // A host context that is a configured data source is logged by its name; any other context
        // is logged by the token name instead.
        var dataSourceLogEnricher = hostProxyContext is IConfiguredDataSource
            ? new Serilog.Core.Enrichers.PropertyEnricher("DataSourceName", ((IConfiguredDataSource) hostProxyContext).Name)
            : new Serilog.Core.Enrichers.PropertyEnricher("TokenName", tokenName);

        return LogContext.Push(
            dataSourceLogEnricher,
            new Serilog.Core.Enrichers.PropertyEnricher("ReceivedTime", tokens.ReceivedTime),
            new Serilog.Core.Enrichers.PropertyEnricher("AccessTokenExpiresInSeconds", tokens.AccessTokenExpiresInSeconds));
    }

    /// <summary>
    /// Both callers treat a null result as the name not being found.
    /// </summary>
    private OAuthTokenId? GetTokenIdForUniqueTokenName(string tokenName)
    {
        var tokenId = hostProxyContext.OAuthTokens.SingleOrDefaultIfMore(t => oAuthTokensRepository.GetTokenName(t) == tokenName);

        if (tokenId != null)
        {
            return tokenId;
        }
        return null;
    }

    private async Task<GarmeFen.Core.OAuthTokens.OAuthTokens> GetRefreshedTokens(GarmeFen.Core.OAuthTokens.OAuthTokens tokensToRefresh, DataSourceSettingCollection settings, CancellationToken cancellationToken)
    {
        var refreshToken = tokensToRefresh.RefreshToken;
        // If the context's data gateway id holds any value, the refresh goes through the remote
        // refresher; otherwise it runs locally.
        var newTokens = hostProxyContext.DataGatewayId.Any()
                ? await remoteOAuthTokenRefresher.RemoteRefreshTokens(refreshToken, settings, cancellationToken).ConfigureAwait(false)
                : await localOAuthTokenRefresher.LocalRefreshTokens(refreshToken, settings, cancellationToken).ConfigureAwait(false);

        // The validator receives both the newly issued tokens and the previous refresh token, and
        // its result is what the refresh delegate returns.
        var newRefreshToken = refreshTokenValidator.GetValidRefreshToken(newTokens, refreshToken);

        return newRefreshToken;
    }
}
