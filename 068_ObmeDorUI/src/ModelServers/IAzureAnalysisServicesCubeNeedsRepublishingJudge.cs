using System.Threading;
using Serilog;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Ssas.Common;

namespace ObmeDor.UI.ModelServers
{
    /// <summary>
    /// Decides whether an Azure Analysis Services model must be published again (CubeNeedsRepublishingJudge
    /// asks it for Azure cube servers, as it asks IAnalysisServicesCubeNeedsRepublishingJudge for the others).
    /// </summary>
    public interface IAzureAnalysisServicesCubeNeedsRepublishingJudge : ICubeNeedsRepublishingJudge<IAzureAnalysisServicesServerConnectionInfo>
    {
        bool NeedsRepublishing(
            IAzureAnalysisServicesServerConnectionInfo connectionInfo,
            IReadOnlyDatabaseOwner databaseOwner,
            bool retryOnTransientFailure,
            ILogger logger,
            CancellationToken cancellationToken);
    }
}
