/*
 * Configured Azure Analysis Services cube server with its connection info. It can report an OAuth
 * token id, a dataset id per model and a workspace name, any of which may be null, plus the
 * IsPowerBIServer flag.
 */
using JetBrains.Annotations;
using GarmeFen.Core.OAuthTokens;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;

namespace ObmeDor.UI.ModelServers
{
    public interface IConfiguredAzureAnalysisServicesCubeServer : IConfiguredCubeServer, ICubeServer, IHasCubeServerConnectionInfo<AzureAnalysisServicesServerConnectionInfo>
    {
        [CanBeNull]
        OAuthTokenId GetOAuthTokenId();

        [CanBeNull]
        string GetDatasetId(string model);

        [CanBeNull]
        string GetWorkspaceName();

        bool IsPowerBIServer { get; }
    }
}
