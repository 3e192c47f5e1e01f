/*
 * Refreshes tokens for an id through a caller-supplied async refresh function, returning the
 * refreshed tokens.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Core.OAuthTokens;

public interface IOAuthTokenRefreshQueue
{
    Task<OAuthTokens> Refresh(OAuthTokens tokensToRefresh, OAuthTokenId tokenId, Func<CancellationToken, Task<OAuthTokens>> refreshTokens, CancellationToken cancellationToken);
}
