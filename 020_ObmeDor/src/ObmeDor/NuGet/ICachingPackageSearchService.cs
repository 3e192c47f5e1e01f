/*
 * Declares an asynchronous search for the latest packages in one repository that satisfy a
 * constraint.
 */
using NuGet;

namespace ObmeDor.NuGet;

public interface ICachingPackageSearchService {
	Task<IReadOnlyList<IPackage>> FindLatestPackages(
		PackageManagement.INuGetRepository repository,
		IPackageConstraint constraint,
		CancellationToken cancellationToken
	);
}
