/*
 * Asynchronously tests a configured data source's connection and returns a composite result; the
 * call can be cancelled.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DataSources
{
    public interface IDataSourceConnectionTester
    {
        Task<CompositeTestConnectionResult> TestConnectionStatus(IConfiguredDataSource dataSource, CancellationToken cancellationToken);
    }
}
