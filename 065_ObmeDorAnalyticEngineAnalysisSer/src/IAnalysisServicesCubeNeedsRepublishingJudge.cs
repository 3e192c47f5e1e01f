/*
 * Extends the generic republishing judge for Analysis Services connections. Its overload decides
 * for one database owner whether the cube needs republishing, and takes a transient-failure retry
 * flag, a logger and a cancellation token.
 */
using Serilog;
using System.Threading;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Ssas.Common;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public interface IAnalysisServicesCubeNeedsRepublishingJudge : ICubeNeedsRepublishingJudge<IAnalysisServicesServerConnectionInfo>
    {
        bool NeedsRepublishing(
            IAnalysisServicesServerConnectionInfo connectionInfo,
            IReadOnlyDatabaseOwner databaseOwner,
            bool retryOnTransientFailure,
            ILogger logger,
            CancellationToken cancellationToken);
    }
}
