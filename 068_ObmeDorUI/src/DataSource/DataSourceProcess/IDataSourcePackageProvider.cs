/*
 * Maps a package name to the installed path of that package or of its metadata package.
 */
namespace ObmeDor.UI.DataSource.DataSourceProcess;

public interface IDataSourcePackageProvider
{
    Task<PackagePath> GetInstalledPackage(DataSourcePackageName package, CancellationToken cancellationToken);
    Task<PackagePath> GetInstalledMetadataPackage(DataSourcePackageName package, CancellationToken cancellationToken);
}
