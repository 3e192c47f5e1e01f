using Autofac.AttributeExtensions;
using ObmeDor.UI.NuGet;

namespace ObmeDor.UI.DataSource.DataSourceProcess;

/// <summary>
/// Installs a package from the feeds into the site's packages folder unless it is there already, and answers its folder.
/// A package carries its metadata (metadata.json, Localization\text.json) at its root, so the metadata package is the
/// same installed folder.
/// </summary>
[SingleInstance(As = new[] { typeof(IUncachedDataSourcePackageProvider) })]
public class UncachedDataSourcePackageProvider : IUncachedDataSourcePackageProvider
{
    private readonly IPackageInstaller packageInstaller;

    public UncachedDataSourcePackageProvider(IPackageInstaller packageInstaller)
    {
        this.packageInstaller = packageInstaller;
    }

    public async Task<PackagePath> GetInstalledPackage(DataSourcePackageName package, CancellationToken cancellationToken) =>
        new PackagePath(await packageInstaller.InstallPackage(package, cancellationToken).ConfigureAwait(false));

    public Task<PackagePath> GetInstalledMetadataPackage(DataSourcePackageName package, CancellationToken cancellationToken) =>
        GetInstalledPackage(package, cancellationToken);
}
