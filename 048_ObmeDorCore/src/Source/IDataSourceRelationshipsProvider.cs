/*
 * Asynchronously asks a configured data source for the relationships of the given virtual tables
 * and returns them as source relationships. The call can be cancelled.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.DataSource.Schema;

namespace ObmeDor.Core.Source;

public interface IDataSourceRelationshipsProvider
{
    Task<IEnumerable<SourceRelationship>> GetRelationshipsFromDataSource(
        IConfiguredDataSource dataSource,
        IEnumerable<VirtualTableId> tableIds,
        CancellationToken cancellationToken);
}
