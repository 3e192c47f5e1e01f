/*
 * Declares an asynchronous, cancellable fetch of a read-only list of file path key strings for a
 * configured data source.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource;

public interface IDataSourceMetadataFilePathKeysProvider
{
    Task<IReadOnlyList<string>> FilePathKeys(IConfiguredDataSource dataSource, CancellationToken cancellationToken);
}
