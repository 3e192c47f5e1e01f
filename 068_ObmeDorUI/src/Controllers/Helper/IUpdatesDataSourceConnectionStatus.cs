/*
 * Asynchronously tests a configured data source's connection, returning a boolean and accepting a
 * cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Controllers.Helper
{
    public interface IUpdatesDataSourceConnectionStatus
    {
        Task<bool> TestConnection(
            IConfiguredDataSource dataSource,
            CancellationToken cancellationToken);
    }
}
