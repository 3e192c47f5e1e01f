/*
 * Declares an asynchronous lookup that takes one configured data source and a read-only list of
 * virtual table ids, and yields source table descriptions under a cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Schema;
using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public interface ISourceTableDescriptionsProvider
    {
        Task<IEnumerable<SourceTableDescription>> ReadTableDescriptions(IConfiguredDataSource dataSource, IReadOnlyList<VirtualTableId> tableIds, CancellationToken cancellationToken);
    }
}
