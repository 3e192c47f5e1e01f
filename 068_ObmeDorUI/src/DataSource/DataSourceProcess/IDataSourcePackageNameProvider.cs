/*
 * Resolves a data source package id to its latest package name, asynchronously and cancellably.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource.DataSourceProcess;

public interface IDataSourcePackageNameProvider
{
    Task<DataSourcePackageName> GetLatest(DataSourcePackageId packageId, CancellationToken cancellationToken);
}
