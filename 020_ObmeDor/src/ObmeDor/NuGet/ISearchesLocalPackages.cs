/*
 * Declares an asynchronous lookup of the latest local packages satisfying a constraint.
 */
namespace ObmeDor.NuGet;

public interface ISearchesLocalPackages {
	Task<IReadOnlyList<global::NuGet.IPackage>> FindLatestPackages(IPackageConstraint constraints, CancellationToken cancellationToken);
}
