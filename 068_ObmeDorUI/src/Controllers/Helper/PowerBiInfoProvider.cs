/*
 * Looks up the web URL of the Power BI dataset behind the current model's cube server and yields
 * an empty string whenever no URL can be found. GetDataSetUrl selects the configured Azure
 * Analysis Services case of the cube. DatasetUrl then queries the Power BI API with that server's
 * OAuth token id, its workspace name and a dataset id derived from the model's database name.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Collections;
using GarmeFen.Core.PowerBI;
using ObmeDor.UI.Helper;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.Helper;

public class PowerBIInfoProvider : IPowerBIInfoProvider
{
    private readonly IModelResource model;
    private readonly IPowerBIApiService powerBiApiService;
    private readonly IModelServerProvider modelServerProvider;

    public PowerBIInfoProvider(IModelResource model, IPowerBIApiService powerBiApiService, IModelServerProvider modelServerProvider)
    {
        this.model = model;
        this.powerBiApiService = powerBiApiService;
        this.modelServerProvider = modelServerProvider;
    }

    public Task<string> GetDataSetUrl(CancellationToken cancellationToken)
    {
        // Of the four cases Match distinguishes, only the third (a configured Azure Analysis
        // Services server) yields a task. The other cases return null, which the trailing ?? turns
        // into a completed empty-string task, the same result as a missing server or cube.
        return modelServerProvider.ModelServer.OrNull()?.Cube switch
        {
            null => Task.FromResult(string.Empty),
            var p => p.Match(_ => (Task<string>)null, _ => null, a => DatasetUrl(a, cancellationToken), _ => null),
        } ?? Task.FromResult(string.Empty);
    }

    private async Task<string> DatasetUrl(IConfiguredAzureAnalysisServicesCubeServer c, CancellationToken cancellationToken)
    {
        // The API is called only when the server is flagged as Power BI and returns a non-null
        // token id; otherwise dataset stays null. A dataset the API does not find is also handled
        // by the null-conditional on the next line.
        PowerBIDataset dataset = c.IsPowerBIServer && GetTokenId(c) is { } tokenId
            ? await powerBiApiService.FindDatasetInWorkspaceAsync(tokenId, WorkspaceName(c), DatasetId(c), cancellationToken)
                .ConfigureAwait(false)
            : null;
        return dataset?.WebUrl ?? string.Empty;
    }

    private static GarmeFen.Core.OAuthTokens.OAuthTokenId GetTokenId(IConfiguredAzureAnalysisServicesCubeServer c)
    {
        return c.GetOAuthTokenId();
    }

    private static string WorkspaceName(IConfiguredAzureAnalysisServicesCubeServer c)
    {
        return c.GetWorkspaceName();
    }

    /// <summary>
    /// Not static because the id depends on the injected model's database name.
    /// </summary>
    private string DatasetId(IConfiguredAzureAnalysisServicesCubeServer c)
    {
        return c.GetDatasetId(model.Data.DatabaseName);
    }
}
