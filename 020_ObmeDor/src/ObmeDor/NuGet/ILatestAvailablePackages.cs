/*
 * Declares two asynchronous lookups of the latest packages satisfying a constraint, one general
 * and one for hot fixes, neither taking a repository.
 */
using NuGet;

namespace ObmeDor.NuGet;

public interface ILatestAvailablePackages {
	Task<IReadOnlyList<IPackage>> FindLatestPackages(
		IPackageConstraint constraint,
		CancellationToken  cancellationToken
	);
	
	Task<IReadOnlyList<IPackage>> FindLatestPackagesOnHotFix(
		IPackageConstraint constraint,
		CancellationToken  cancellationToken
	);
}
