using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource.DataSourceProcess;

/// <summary>
/// Resolves the newest version of a package id, then installs (or finds installed) that exact package through the
/// cached provider.
/// </summary>
[SingleInstance(As = new[] { typeof(ILatestDataSourcePackageProvider) })]
public class LatestDataSourcePackageProvider : ILatestDataSourcePackageProvider
{
    private readonly IDataSourcePackageNameProvider packageNameProvider;
    private readonly IDataSourcePackageProvider packageProvider;

    public LatestDataSourcePackageProvider(IDataSourcePackageNameProvider packageNameProvider, IDataSourcePackageProvider packageProvider)
    {
        this.packageNameProvider = packageNameProvider;
        this.packageProvider = packageProvider;
    }

    public async Task<PackagePath> GetInstalledPackage(DataSourcePackageId packageId, CancellationToken cancellationToken) =>
        await packageProvider.GetInstalledPackage(await packageNameProvider.GetLatest(packageId, cancellationToken).ConfigureAwait(false), cancellationToken)
            .ConfigureAwait(false);

    public async Task<PackagePath> GetInstalledMetadataPackage(DataSourcePackageId packageId, CancellationToken cancellationToken) =>
        await packageProvider.GetInstalledMetadataPackage(await packageNameProvider.GetLatest(packageId, cancellationToken).ConfigureAwait(false), cancellationToken)
            .ConfigureAwait(false);
}
