/*
 * Declares two constraint-based searches in a given repository, one returning only the latest
 * matching packages and one returning all matching packages, each as a read-only list.
 */
using NuGet;

namespace ObmeDor.NuGet;

public interface IPackageSearchService {
	Task<IReadOnlyList<IPackage>> FindLatestPackages(
		PackageManagement.INuGetRepository repository,
		IPackageConstraint                 constraint,
		CancellationToken                  cancellationToken
	);

	Task<IReadOnlyList<IPackage>> FindPackages(
		PackageManagement.INuGetRepository repository,
		IPackageConstraint                 constraint,
		CancellationToken                  cancellationToken
	);
}
