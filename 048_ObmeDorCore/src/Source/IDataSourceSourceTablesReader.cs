/*
 * Reads either the source table ids or the company table ids for a virtual table of a configured
 * data source. Each is an asynchronous, cancellable call, and neither takes a company filter.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.DataSource.Schema;


namespace ObmeDor.Core.Source;

public interface IDataSourceSourceTablesReader
{
    Task<IEnumerable<SourceTableId>> GetSourceTableIds(
        IConfiguredDataSource dataSource,
        VirtualTableId virtualTableId,
        CancellationToken cancellationToken);

    Task<IEnumerable<CompanyTableId>> GetCompanyTableIds(
        IConfiguredDataSource dataSource,
        VirtualTableId virtualTableId,
        CancellationToken cancellationToken);
}
