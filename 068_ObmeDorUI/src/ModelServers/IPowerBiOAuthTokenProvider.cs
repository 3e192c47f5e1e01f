using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.OAuthTokens;

namespace ObmeDor.UI.ModelServers
{
    /// <summary>
    /// Gives the stored Power BI OAuth tokens of an id, refreshed first when they are about to expire.
    /// </summary>
    public interface IPowerBiOAuthTokenProvider
    {
        Task<OAuthTokens> FreshTokens(OAuthTokenId tokenId, CancellationToken cancellationToken);
    }
}
