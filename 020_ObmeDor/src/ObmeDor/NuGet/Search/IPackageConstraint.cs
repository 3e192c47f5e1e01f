/*
 * Marker interface for the package constraint kinds, plus Match, which switches on the runtime
 * type and calls the single handler for that kind.
 */
using System;
using Pelvazo.Attributes;

namespace ObmeDor.NuGet.Search
{
	public interface IPackageConstraint
	{
	}

	public static class PackageConstraintExtensions
	{
		[Pure]
		public static T Match<T>
			(this IPackageConstraint packageConstraint, 
			[InstantHandle] Func<VersionRangeConstraint, T> versionRange,
			[InstantHandle] Func<HasTagConstraint, T> hasTag,
			[InstantHandle] Func<HasDependencyConstraint, T> hasDependency,
			[InstantHandle] Func<ConditionalConstraint, T> conditional,
			[InstantHandle] Func<PackageIdConstraint, T> packageId)
		{
			switch (packageConstraint)
			{
				case VersionRangeConstraint vr: return versionRange(vr);
				case HasTagConstraint ht: return hasTag(ht);
				case HasDependencyConstraint hd: return hasDependency(hd);
				case ConditionalConstraint c: return conditional(c);
				case PackageIdConstraint pi: return packageId(pi);
			}
			// Reached for null, since type patterns never match null, and for any type other than
			// the five handled kinds.
			throw new ArgumentOutOfRangeException(nameof(packageConstraint));
		}
	}
}
