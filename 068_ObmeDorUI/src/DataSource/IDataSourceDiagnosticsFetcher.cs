/*
 * Declares an asynchronous, cancellable fetch of a read-only list of Diagnostic entries for a
 * configured data source.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource;

public interface IDataSourceDiagnosticsFetcher
{
    Task<IReadOnlyList<Diagnostic>> FetchDiagnostics(IConfiguredDataSource dataSource, CancellationToken cancellationToken);
}
