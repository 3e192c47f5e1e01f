/*
 * Installs a package asynchronously and returns a string; the call takes a cancellation token.
 */
using global::NuGet;

namespace ObmeDor.UI.NuGet;

public interface IPackageInstaller
{
    Task<string> InstallPackage(IPackageName package, CancellationToken cancellationToken);
}
