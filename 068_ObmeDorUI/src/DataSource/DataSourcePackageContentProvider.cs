/*
 * Serves files from inside installed data source packages for request paths shaped as
 * DataSources/{packageId}/{version}/{file path}. Content parses the path and returns null for any
 * other shape, leaving it to other content providers. For a match, GetPhysicalPath asks the
 * package provider for the installed package, combines the relative path with its directory
 * through RestrictedPathCombiner, and hands the full path to the file loader.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using NuGet;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource.DataSourceProcess;
using ObmeDor.UI.Helper;
using Pelvazo.Text;
using Pelvazo.Web.Core.Content;

namespace ObmeDor.UI.DataSource
{
    [SingleInstance(As = new[] { typeof(IAsyncContentProvider) })]
    public class DataSourcePackageContentProvider : IAsyncContentProvider
    {
        private readonly IFileContentLoader fileContentLoader;
        private readonly IDataSourcePackageProvider dataSourcePackageProvider;

        public DataSourcePackageContentProvider(IFileContentLoader fileContentLoader, IDataSourcePackageProvider dataSourcePackageProvider)
        {
            this.fileContentLoader = fileContentLoader;
            this.dataSourcePackageProvider = dataSourcePackageProvider;
        }

        private const string DataSourcePrefix = "DataSources";

        public async Task<FileContent?> Content(string path)
        {
            // Empty entries are dropped, so leading, trailing or doubled slashes do not shift the
            // indexes: "/DataSources/pkg/1.2.0/img/a.png" gives five segments.
            var segments = path.Split(new[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries);

            // At least four segments are required because the first three only name the package,
            // so "DataSources/pkg/1.2.0" yields null; the prefix match is case-sensitive.
            if (segments.Length <= 3 || !segments.First().Equals(DataSourcePrefix))
            {
                return null;
            }

            var packageId = new DataSourcePackageId(segments[1]);
            var version = new SemanticVersion(segments[2]);
            // The remaining segments are rejoined, e.g. "img/a.png".
            var pathRelativeToPackage = segments.Skip(3).Join("/");

            return fileContentLoader.FromDisk(await GetPhysicalPath(packageId, version, pathRelativeToPackage, CancellationToken.None).ConfigureAwait(false));
        }

        private async Task<string> GetPhysicalPath(DataSourcePackageId packageId, SemanticVersion version, string pathRelativeToPackage, CancellationToken cancellationToken)
        {
            var installedPackage = await dataSourcePackageProvider.GetInstalledPackage(new DataSourcePackageName(packageId, version), cancellationToken).ConfigureAwait(false);
            var allowedDirectory = new RestrictedPathCombiner((string)installedPackage);
            var physicalPath = System.IO.Path.GetFullPath(allowedDirectory.Combine(pathRelativeToPackage));
            return physicalPath;
        }
    }
}
