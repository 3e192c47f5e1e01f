/*
 * Installs a package into the configured packages folder through the package manager, and returns
 * the folder where the package is expected to land. The main and hot-fix repositories are both
 * passed as sources, together with a verification directory. The same naming rule answers path
 * lookups for packages that are already installed, so both interfaces resolve to one instance.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.Threading;
using Pelvazo.Primitives;
using ObmeDor.NuGet.PackageManagement;

namespace ObmeDor.UI.NuGet
{
    [SingleInstance(As = new[] { typeof(IPackageInstaller), typeof(IPackageInstallationPath) })]
    public class PackageInstaller: IPackageInstaller, IPackageInstallationPath
    {
        private readonly IPackageManager _packageManager;
        private readonly PackagesPath _packagesPath;
        private readonly PackageVerificationDirectory _verificationDirectory;
        private readonly INuGetFeeds _nuGetFeeds;

        public PackageInstaller(IPackageManager packageManager, PackagesPath packagesPath, PackageVerificationDirectory verificationDirectory, INuGetFeeds nuGetFeeds)
        {
            _packageManager = packageManager;
            _packagesPath = packagesPath;
            _verificationDirectory = verificationDirectory;
            _nuGetFeeds = nuGetFeeds;
        }

        public async Task<string> InstallPackage(global::NuGet.IPackageName package, CancellationToken cancellationToken)
        {
            // The returned path is computed only after the install task completes. A failed
            // install throws here, so no path is returned for it.
            await _packageManager.InstallPackage(_packagesPath,
                _verificationDirectory, new[] { _nuGetFeeds.Repository, _nuGetFeeds.HotFixRepository }, package, cancellationToken)
                .ConfigureAwait(false);
            return InstalledPackagePath(package);
        }

        // The path comes from the id and version alone, with no check on disk. For example, id Foo
        // and version 1.2.0 under packages path P give P\Foo.1.2.0.
        public string InstalledPackagePath(global::NuGet.IPackageName package) => Path.Combine(_packagesPath.Value, $"{package.Id}.{package.Version}");
    }
}
