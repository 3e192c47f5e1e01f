/*
 * Requires a package's own version to satisfy the wrapped NuGet version spec.
 */
namespace ObmeDor.NuGet.Search
{
	public class VersionRangeConstraint : IPackageConstraint
	{
		public VersionRangeConstraint(global::NuGet.IVersionSpec versionConstraint)
		{
			VersionConstraint = versionConstraint;
		}

		public global::NuGet.IVersionSpec VersionConstraint { get; }
	
		public override string ToString() => $"VersionRange({VersionConstraint})";
	}
}
