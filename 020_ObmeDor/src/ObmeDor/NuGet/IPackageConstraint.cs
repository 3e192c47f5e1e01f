/*
 * A package filter usable as a query transform and as a single-package test, exposing a cache key.
 */
using NuGet;

namespace ObmeDor.NuGet;

public interface IPackageConstraint {
	IQueryable<IPackage> Apply(IQueryable<IPackage> packages);

	bool IsSatisfiedBy(IPackage package);

	string CacheKey { get; }
}
