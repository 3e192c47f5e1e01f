using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.ModelServers
{
    /// <summary>
    /// Decides whether an Azure Analysis Services model must be published again (CubeNeedsRepublishingJudge
    /// asks it for Azure cube servers, as it asks IAnalysisServicesCubeNeedsRepublishingJudge for the others).
    /// </summary>
    public interface IAzureAnalysisServicesCubeNeedsRepublishingJudge
    {
        bool NeedsRepublishing(
            AzureAnalysisServicesServerConnectionInfo connectionInfo,
            IReadOnlyDatabaseOwner databaseOwner,
            bool retryOnTransientFailure,
            ILogger logger,
            CancellationToken cancellationToken);
    }
}
