/*
 * Reads data source license usage asynchronously, either for one package id or all at once as a
 * dictionary keyed by DataSourcePackageId. Both calls can be cancelled.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DataSources
{
    public interface IDataSourceLicenseUsageProvider
    {
        Task<DataSourceLicenseUsage> GetLicenseUsage(DataSourcePackageId dataSourcePackageId,
                                                     CancellationToken cancellationToken);

        Task<IDictionary<DataSourcePackageId, DataSourceLicenseUsage>> GetAllLicenseUsageAsync(CancellationToken cancellationToken);
    }
}
