/*
 * Declares loading and saving license usage statistics per data source package. SaveUsage accepts
 * the same statistics type that LoadUsage returns.
 */
using ObmeDor.Core.DataSources;
using GarmeFen.Core.Persistence.Sql;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Helper;

public interface IDataSourceLicenseUsagePersistence{
    DataSourceLicenseStatistics LoadUsage(DataSourcePackageId dataSourcePackageId);
    void SaveUsage(DataSourcePackageId packageId, DataSourceLicenseStatistics usage);
}
