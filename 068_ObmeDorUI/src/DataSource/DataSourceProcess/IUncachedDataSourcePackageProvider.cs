/*
 * Gives the installed package path and metadata package path for a package name, with the same
 * signatures as IDataSourcePackageProvider.
 */
namespace ObmeDor.UI.DataSource.DataSourceProcess;

public interface IUncachedDataSourcePackageProvider
{
    Task<PackagePath> GetInstalledPackage(DataSourcePackageName package, CancellationToken cancellationToken);
    Task<PackagePath> GetInstalledMetadataPackage(DataSourcePackageName package, CancellationToken cancellationToken);
}
