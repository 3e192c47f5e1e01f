/*
 * Declares an asynchronous, cancellable generation of a default name string for a configured data
 * source.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource;

public interface IDataSourceDefaultNameProvider
{
    Task<string> GenerateDefaultName(IConfiguredDataSource dataSource, CancellationToken cancellationToken);
}
