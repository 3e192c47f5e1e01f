/*
 * Declares two asynchronous lookups of the latest remote packages satisfying a constraint, one
 * general and one for hot fixes.
 */
namespace ObmeDor.NuGet;

public interface ISearchesRemotePackages {
	Task<IReadOnlyList<global::NuGet.IPackage>> FindLatestPackages(IPackageConstraint constraint, CancellationToken cancellationToken);
	Task<IReadOnlyList<global::NuGet.IPackage>> FindLatestPackagesOnHotFix(IPackageConstraint constraints, CancellationToken cancellationToken);
}
