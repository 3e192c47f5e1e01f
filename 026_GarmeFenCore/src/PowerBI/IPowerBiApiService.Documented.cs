using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.OAuthTokens;

namespace GarmeFen.Core.PowerBI
{
    /// <summary>
    /// Provides methods for interacting with Power BI API.
    /// </summary>
    /// <serviceName>PowerBI</serviceName>
    public interface IPowerBiApiService
    {
        /// <summary>
        /// Gets list of workspaces accessible by the specified OAuth token.
        /// </summary>
        /// <param name="tokenId">The OAuth token ID.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        Task<PowerBiWorkspace[]> GetWorkspacesAsync(OAuthTokenId tokenId, CancellationToken cancellationToken);

        /// <summary>
        /// Gets list of datasets in the specified workspace.
        /// </summary>
        /// <param name="tokenId">The OAuth token ID.</param>
        /// <param name="workspaceId">The workspace ID.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        Task<PowerBiDataset[]> GetDatasetsAsync(OAuthTokenId tokenId, string workspaceId, CancellationToken cancellationToken);

        /// <summary>
        /// Gets a specific dataset by its ID.
        /// </summary>
        /// <param name="tokenId">The OAuth token ID.</param>
        /// <param name="workspaceId">The workspace ID.</param>
        /// <param name="datasetId">The dataset ID.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        Task<PowerBiDataset> GetDatasetAsync(OAuthTokenId tokenId, string workspaceId, string datasetId,
            CancellationToken cancellationToken);

        /// <summary>
        /// Finds a dataset within a workspace by wildcard dataset id.
        /// </summary>
        Task<PowerBiDataset> FindDatasetInWorkspaceAsync(OAuthTokenId tokenId, string workspaceName, string datasetId,
            CancellationToken cancellationToken);

        /// <summary>
        /// Finds a workspace by name.
        /// </summary>
        /// <param name="tokenId">The OAuth token ID.</param>
        /// <param name="workspaceName">The workspace name.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        Task<PowerBiWorkspace> GetWorkspaceByNameAsync(OAuthTokenId tokenId, string workspaceName,
            CancellationToken cancellationToken);
    }
}
