/*
 * Declares computing license usage statistics for a package from two flags: whether an enabled
 * data source exists and whether it is licensed.
 */
using ObmeDor.Core.DataSources;
using GarmeFen.Core.Persistence.Sql;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Helper;

public interface IDataSourceLicenseUsageCalculator{
    DataSourceLicenseStatistics Calculate(DataSourcePackageId dataSourcePackageId, bool hasEnabledDataSource, bool isLicensed);
}
