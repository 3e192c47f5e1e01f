/*
 * Power BI REST calls authorized by a raw access token string: listing workspaces, listing or
 * fetching datasets in a workspace by id, and finding a workspace, or a dataset within it, by
 * workspace name. Every call is async and cancellable.
 */
using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Core.PowerBI
{
    public interface IPowerBIRestApiConnector
    {
        Task<PowerBIWorkspace[]> GetWorkspacesAsync(string accessToken, CancellationToken cancellationToken);
        Task<PowerBIDataset[]> GetDatasetsAsync(string accessToken, string workspaceId, CancellationToken cancellationToken);
        Task<PowerBIDataset> GetDatasetAsync(string accessToken, string workspaceId, string datasetId, CancellationToken cancellationToken);
        Task<PowerBIDataset> FindDatasetInWorkspaceAsync(string accessToken, string workspaceName, string datasetId, CancellationToken cancellationToken);
        Task<PowerBIWorkspace> GetWorkspaceByNameAsync(string accessToken, string workspaceName, CancellationToken cancellationToken);
    }
}
