using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;

namespace Pelvazo.DataSource.Api.Common.OAuth
{
    /// <summary>
    /// Sends a refresh request to the OAuth token endpoint and returns the new tokens.
    /// </summary>
    public interface IOAuthTokenRefresher
    {
        Task<OAuthTokens> Refresh(RefreshRequest refreshRequest, CancellationToken cancellationToken);
    }
}
