using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Core.PowerBI
{
    /// <summary>
    /// Provides methods for making actual HTTP calls to Power BI REST API.
    /// This interface abstracts the HTTP communication with Power BI and returns deserialized C# objects.
    /// </summary>
    public interface IPowerBiRestApiConnector
    {
        /// <summary>
        /// Gets list of workspaces accessible by the specified access token.
        /// Calls GET /myorg/groups endpoint.
        /// </summary>
        /// <param name="accessToken">The OAuth access token.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        Task<PowerBiWorkspace[]> GetWorkspacesAsync(string accessToken, CancellationToken cancellationToken);

        /// <summary>
        /// Gets list of datasets in the specified workspace.
        /// Calls GET /myorg/groups/{workspaceId}/datasets endpoint.
        /// </summary>
        /// <param name="accessToken">The OAuth access token.</param>
        /// <param name="workspaceId">The workspace ID.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        Task<PowerBiDataset[]> GetDatasetsAsync(string accessToken, string workspaceId, CancellationToken cancellationToken);

        /// <summary>
        /// Gets a specific dataset by its ID from a specified workspace.
        /// Calls GET /myorg/groups/{workspaceId}/datasets/{datasetId} endpoint.
        /// </summary>
        /// <param name="accessToken">The OAuth access token.</param>
        /// <param name="workspaceId">The workspace ID.</param>
        /// <param name="datasetId">The dataset ID.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        Task<PowerBiDataset> GetDatasetAsync(string accessToken, string workspaceId, string datasetId, CancellationToken cancellationToken);

        /// <summary>
        /// Finds a dataset within a workspace by workspace name and dataset ID.
        /// Calls GET /myorg/groups?$filter=name eq '{workspaceName}' followed by GET /myorg/groups/{workspaceId}/datasets/{datasetId} endpoints.
        /// </summary>
        /// <param name="accessToken">The OAuth access token.</param>
        /// <param name="workspaceName">The workspace name.</param>
        /// <param name="datasetId">The dataset ID.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        Task<PowerBiDataset> FindDatasetInWorkspaceAsync(string accessToken, string workspaceName, string datasetId, CancellationToken cancellationToken);

        /// <summary>
        /// Finds a workspace by name.
        /// Calls GET /myorg/groups?$filter=name eq '{workspaceName}' endpoint.
        /// </summary>
        /// <param name="accessToken">The OAuth access token.</param>
        /// <param name="workspaceName">The workspace name.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        Task<PowerBiWorkspace> GetWorkspaceByNameAsync(string accessToken, string workspaceName, CancellationToken cancellationToken);
    }
}
