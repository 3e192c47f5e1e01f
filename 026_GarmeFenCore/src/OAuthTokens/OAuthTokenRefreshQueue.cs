using Autofac.AttributeExtensions;

namespace GarmeFen.Core.OAuthTokens;

/// <summary>
/// Runs one refresh per token id at a time. A caller asking to refresh the tokens a refresh is replacing (or has
/// replaced) gets that refresh's tokens, so a refresh token is spent once; a failed or cancelled refresh is tried
/// again by the next caller.
/// </summary>
[SingleInstance(As = new[] { typeof(IOAuthTokenRefreshQueue) })]
public class OAuthTokenRefreshQueue : IOAuthTokenRefreshQueue
{
    private readonly object _lock = new object();
    private readonly Dictionary<Guid, (OAuthTokens Replaced, Task<OAuthTokens> Refresh)> _refreshes =
        new Dictionary<Guid, (OAuthTokens, Task<OAuthTokens>)>();

    public Task<OAuthTokens> Refresh(OAuthTokens tokensToRefresh, OAuthTokenId tokenId,
        Func<CancellationToken, Task<OAuthTokens>> refreshTokens, CancellationToken cancellationToken)
    {
        lock (_lock)
        {
            if (_refreshes.TryGetValue(tokenId.Value, out var current) && Equals(current.Replaced, tokensToRefresh)
                && !current.Refresh.IsFaulted && !current.Refresh.IsCanceled)
            {
                return current.Refresh;
            }
            var refresh = refreshTokens(cancellationToken);
            _refreshes[tokenId.Value] = (tokensToRefresh, refresh);
            return refresh;
        }
    }
}
