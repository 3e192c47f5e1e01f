/*
 * Asynchronously gets an access token for an OAuth token id. It can also return that token's
 * tenant id, which may be null.
 */
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using GarmeFen.Core.OAuthTokens;

namespace ObmeDor.UI.ModelServers
{
    public interface IGraphApiOAuthTokenProvider
    {
        Task<string> GetAccessToken(OAuthTokenId tokenId, CancellationToken cancellationToken);

        [CanBeNull]
        string GetTenantId(OAuthTokenId tokenId);
    }
}
