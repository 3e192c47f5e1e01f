/*
 * Lets each Power BI lookup work from a token id instead of an access token. Each call first asks
 * the token provider for fresh tokens for that id, then passes the access token to the REST
 * connector and returns its answer unchanged. Every call fetches the token anew, so two lookups
 * mean two provider calls. Nulls and exceptions from the connector reach the caller as they are.
 */
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core.OAuthTokens;

namespace GarmeFen.Core.PowerBI
{
    /// <summary>
    /// Power BI lookups for a stored OAuth token id: the token's fresh access token (from the
    /// analysis-services token provider, which refreshes it when about to expire) is handed to the
    /// REST connector.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IPowerBIApiService) })]
    public class PowerBIApiService : IPowerBIApiService
    {
        private readonly IAnalysisServicesOAuthTokenProvider tokenProvider;
        private readonly IPowerBIRestApiConnector connector;

        public PowerBIApiService(IAnalysisServicesOAuthTokenProvider tokenProvider, IPowerBIRestApiConnector connector)
        {
            this.tokenProvider = tokenProvider;
            this.connector = connector;
        }

        public async Task<PowerBIWorkspace[]> GetWorkspacesAsync(OAuthTokenId tokenId, CancellationToken cancellationToken)
        {
            // The token is awaited before the connector call starts, so a provider failure or
            // cancellation stops here and no request is sent. ConfigureAwait(false) lets each
            // continuation run on any thread.
            return await connector.GetWorkspacesAsync(await AccessToken(tokenId, cancellationToken).ConfigureAwait(false), cancellationToken)
                .ConfigureAwait(false);
        }

        public async Task<PowerBIDataset[]> GetDatasetsAsync(OAuthTokenId tokenId, string workspaceId, CancellationToken cancellationToken)
        {
            return await connector.GetDatasetsAsync(await AccessToken(tokenId, cancellationToken).ConfigureAwait(false), workspaceId, cancellationToken)
                .ConfigureAwait(false);
        }

        public async Task<PowerBIDataset> GetDatasetAsync(OAuthTokenId tokenId, string workspaceId, string datasetId, CancellationToken cancellationToken)
        {
            return await connector.GetDatasetAsync(await AccessToken(tokenId, cancellationToken).ConfigureAwait(false), workspaceId, datasetId, cancellationToken)
                .ConfigureAwait(false);
        }

        // Both requests of the connector's two-step search use the one token fetched here.
        public async Task<PowerBIDataset> FindDatasetInWorkspaceAsync(OAuthTokenId tokenId, string workspaceName, string datasetId, CancellationToken cancellationToken)
        {
            return await connector.FindDatasetInWorkspaceAsync(await AccessToken(tokenId, cancellationToken).ConfigureAwait(false), workspaceName, datasetId, cancellationToken)
                .ConfigureAwait(false);
        }

        public async Task<PowerBIWorkspace> GetWorkspaceByNameAsync(OAuthTokenId tokenId, string workspaceName, CancellationToken cancellationToken)
        {
            return await connector.GetWorkspaceByNameAsync(await AccessToken(tokenId, cancellationToken).ConfigureAwait(false), workspaceName, cancellationToken)
                .ConfigureAwait(false);
        }

        private async Task<string> AccessToken(OAuthTokenId tokenId, CancellationToken cancellationToken)
        {
            // Only the access token from the fresh token set is used, cast to string.
            return (string)(await tokenProvider.FreshTokens(tokenId, cancellationToken).ConfigureAwait(false)).AccessToken;
        }
    }
}
