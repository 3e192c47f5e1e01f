/*
 * Declares asynchronous removal of old package versions, for one package id or for all packages.
 */
using NuGet;

namespace ObmeDor.NuGet;

public interface IPackageCleaner {
	Task UninstallOldVersionsOfPackage(string packageId, CancellationToken cancellationToken);
	
	Task UninstallOldVersionsForAllPackages(CancellationToken cancellationToken);
}
