/*
 * Declares an asynchronous, cancellable handler called with the configured data source whose file
 * was cleared.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource;

public interface IConfiguredDataSourceOnFileClearedHandler
{
    Task OnFileCleared(IConfiguredDataSource dataSource, CancellationToken cancellationToken);
}
