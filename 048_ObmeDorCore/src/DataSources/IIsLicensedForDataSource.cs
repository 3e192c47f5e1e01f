/*
 * Contract for checking whether a given data source package is licensed.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DataSources
{
	public interface IIsLicensedForDataSource
	{
		bool IsLicensed(DataSourcePackageId dataSourcePackageId);
	}
}
