using System.Threading;
using Autofac.AttributeExtensions;
using Serilog;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.ModelServers
{
    /// <summary>
    /// Azure Analysis Services models are tabular: they carry no multidimensional cube version to
    /// fall behind, so they are never reported as needing republishing (as GenericCubeNeedsRepublishingJudge
    /// answers for Azure cube servers).
    /// </summary>
    [SingleInstance(As = new[] { typeof(IAzureAnalysisServicesCubeNeedsRepublishingJudge), typeof(ObmeDor.Core.Analytics.ICubeNeedsRepublishingJudge<Ssas.Common.IAzureAnalysisServicesServerConnectionInfo>) })]
    public class AzureAnalysisServicesCubeNeedsRepublishingJudge : IAzureAnalysisServicesCubeNeedsRepublishingJudge
    {
        public bool NeedsRepublishing(
            Ssas.Common.IAzureAnalysisServicesServerConnectionInfo connectionInfo,
            IReadOnlyDatabaseOwner databaseOwner,
            bool retryOnTransientFailure,
            ILogger logger,
            CancellationToken cancellationToken)
            => false;
    }
}
