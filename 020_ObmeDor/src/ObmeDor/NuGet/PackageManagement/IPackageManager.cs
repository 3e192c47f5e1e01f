/*
 * Declares installing a named package into a packages folder, using a verification directory and
 * searching an ordered list of repositories, and uninstalling a named package from a packages
 * folder.
 */
using NuGet;
using Pelvazo.Primitives;

namespace ObmeDor.NuGet.PackageManagement;

public interface IPackageManager  {
	Task InstallPackage(
		PackagesPath                           packagesPath,
		PackageVerificationDirectory verificationDirectory,
		IReadOnlyList<INuGetRepository> prioritisedRepositories,
		IPackageName                          package,
		CancellationToken                     cancellationToken
	);

	Task UninstallPackage(
		PackagesPath                packagesPath,
		IPackageName                packageName,
		CancellationToken           cancellationToken
	);
}
