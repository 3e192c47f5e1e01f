/*
 * Asynchronously gets the source lookups for a loader that reads from a data source table, with
 * cancellation support.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.DataSource.Schema;

namespace ObmeDor.Core.Source;

public interface ISourceLookupsProvider
{
    Task<IEnumerable<SourceLookup>> GetSourceLookups(IFromDataSourceTableLoader loader, CancellationToken cancellationToken);
}
