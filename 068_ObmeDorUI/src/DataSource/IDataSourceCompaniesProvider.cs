/*
 * Declares asynchronous, cancellable lookups of the available and the selected companies for a
 * configured data source, plus a synchronous call that invalidates that source's company cache.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource;

public interface IDataSourceCompaniesProvider
{
    Task<IEnumerable<Company>> GetAvailableCompanies(IConfiguredDataSource dataSource, CancellationToken cancellationToken);
    void InvalidateCompanyCache(IConfiguredDataSource dataSource);
    Task<IEnumerable<Company>> GetSelectedCompanies(IConfiguredDataSource dataSource, CancellationToken cancellationToken);
}
