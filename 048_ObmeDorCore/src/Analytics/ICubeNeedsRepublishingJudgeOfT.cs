using Serilog;
using System.Threading;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.Core.Analytics;

/// <summary>
/// The republishing judge of one kind of cube server, given that server's connection info
/// (GenericCubeNeedsRepublishingJudge passes the configured cube's).
/// </summary>
public interface ICubeNeedsRepublishingJudge<in TConnectionInfo>
{
  bool NeedsRepublishing(
    TConnectionInfo connectionInfo,
    IReadOnlyDatabaseOwner databaseOwner,
    bool retryOnTransientFailure,
    ILogger logger,
    CancellationToken cancellationToken);
}
