/*
 * Power BI workspace and dataset lookups keyed by an OAuthTokenId; it matches
 * IPowerBIRestApiConnector method for method, except that the connector takes a raw access token
 * string. Every call is async and takes a CancellationToken, and FindDatasetInWorkspaceAsync and
 * GetWorkspaceByNameAsync go by workspace name instead of id.
 */
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.OAuthTokens;

namespace GarmeFen.Core.PowerBI
{
    public interface IPowerBIApiService
    {
        Task<PowerBIWorkspace[]> GetWorkspacesAsync(OAuthTokenId tokenId, CancellationToken cancellationToken);
        Task<PowerBIDataset[]> GetDatasetsAsync(OAuthTokenId tokenId, string workspaceId, CancellationToken cancellationToken);
        Task<PowerBIDataset> GetDatasetAsync(OAuthTokenId tokenId, string workspaceId, string datasetId, CancellationToken cancellationToken);
        Task<PowerBIDataset> FindDatasetInWorkspaceAsync(OAuthTokenId tokenId, string workspaceName, string datasetId, CancellationToken cancellationToken);
        Task<PowerBIWorkspace> GetWorkspaceByNameAsync(OAuthTokenId tokenId, string workspaceName, CancellationToken cancellationToken);
    }
}
