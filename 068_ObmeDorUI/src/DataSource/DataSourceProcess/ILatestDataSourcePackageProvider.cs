/*
 * Gives the installed package path and metadata package path for a package id instead of a package
 * name.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource.DataSourceProcess;

public interface ILatestDataSourcePackageProvider
{
    Task<PackagePath> GetInstalledPackage(DataSourcePackageId packageId, CancellationToken cancellationToken);
    Task<PackagePath> GetInstalledMetadataPackage(DataSourcePackageId packageId, CancellationToken cancellationToken);
}
