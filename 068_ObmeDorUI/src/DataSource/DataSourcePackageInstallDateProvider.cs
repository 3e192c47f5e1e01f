/*
 * Reports a data source package's install date as the UTC last write time of its installed package
 * directory, which is resolved through the installation path provider.
 */
namespace ObmeDor.UI.DataSource;

using Autofac.AttributeExtensions;
using UI.NuGet;
using DataSourceProcess;

[SingleInstance(As = new[] { typeof(IDataSourcePackageInstallDateProvider) })]
public class DataSourcePackageInstallDateProvider : IDataSourcePackageInstallDateProvider
{
    private readonly IPackageInstallationPath packagePathProvider;
    public DataSourcePackageInstallDateProvider(IPackageInstallationPath packagePathProvider)
        => this.packagePathProvider = packagePathProvider;

    public DateTime? GetInstalledDate(DataSourcePackageName package)
    {
        var dirInfo = new DirectoryInfo(this.packagePathProvider.InstalledPackagePath(package));

        // A missing directory yields null rather than a default date.
        if (!dirInfo.Exists)
        {
            return null;
        }

        return dirInfo.LastWriteTimeUtc;
    }
}
