/*
 * Asynchronously gets fresh OAuth tokens for a token id, accepting a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Core.OAuthTokens;

public interface IAnalysisServicesOAuthTokenProvider
{
    Task<OAuthTokens> FreshTokens(OAuthTokenId tokenId, CancellationToken cancellationToken);
}
