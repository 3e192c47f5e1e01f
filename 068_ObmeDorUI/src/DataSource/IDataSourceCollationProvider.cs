/*
 * Declares an asynchronous, cancellable lookup of the SourceCollation for a configured data
 * source.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Collations;

namespace ObmeDor.UI.DataSource;

public interface IDataSourceCollationProvider
{
    Task<SourceCollation> GetCollation(IConfiguredDataSource dataSource, CancellationToken cancellationToken);
}
