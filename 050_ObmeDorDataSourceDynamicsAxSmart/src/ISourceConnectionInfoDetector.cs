/*
 * Declares asynchronous, cancellable detection of database connection details for a configured
 * data source.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx.Smart
{
    public interface ISourceConnectionInfoDetector
    {
        Task<DetectedDatabaseConnectionInfo> DetectSourceConnectionInfo(IConfiguredDataSource dataSource, CancellationToken cancellationToken);
    }
}
