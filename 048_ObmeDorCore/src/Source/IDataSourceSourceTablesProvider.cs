/*
 * Returns source table ids for a virtual table of a configured data source. GetAllSourceTableIds
 * takes no company filter, while GetSourceTableIds also takes the selected companies.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.DataSource.Schema;

namespace ObmeDor.Core.Source;

public interface IDataSourceSourceTablesProvider
{
    Task<IEnumerable<SourceTableId>> GetAllSourceTableIds(
        IConfiguredDataSource dataSource,
        VirtualTableId virtualTableId,
        CancellationToken cancellationToken);

    Task<IEnumerable<SourceTableId>> GetSourceTableIds(
        IConfiguredDataSource dataSource,
        VirtualTableId virtualTableId,
        ISelectedCompanies companyFilter,
        CancellationToken cancellationToken);
}
