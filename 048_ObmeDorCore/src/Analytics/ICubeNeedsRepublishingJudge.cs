/*
 * Decides whether a database owner's cube needs republishing, with a retry-on-transient-failure
 * flag, logging and cancellation.
 */
using Serilog;
using System.Threading;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.Core.Analytics;

public interface ICubeNeedsRepublishingJudge
{
  bool NeedsRepublishing(
    IReadOnlyDatabaseOwner databaseOwner,
    bool retryOnTransientFailure,
    ILogger logger,
    CancellationToken cancellationToken);
}
