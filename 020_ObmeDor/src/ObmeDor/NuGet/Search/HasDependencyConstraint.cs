/*
 * Requires a package to depend on the given package id, optionally within a version spec. The
 * one-argument constructor leaves VersionConstraint null, which accepts any version and is left
 * out of ToString.
 */
using Pelvazo.Attributes;

namespace ObmeDor.NuGet.Search
{
	public class HasDependencyConstraint : IPackageConstraint
	{
		public HasDependencyConstraint(string packageId, global::NuGet.IVersionSpec versionConstraint)
		{
			PackageId = packageId;
			VersionConstraint = versionConstraint;
		}

		public HasDependencyConstraint(string packageId) 
			: this(packageId, null)
		{}

		public string PackageId { get; }

		[CanBeNull]
		public global::NuGet.IVersionSpec VersionConstraint { get; }

		public override string ToString() => "HasDependency(" + PackageId + (VersionConstraint == null ? "" : $",{VersionConstraint}") + ")";
	}
}
